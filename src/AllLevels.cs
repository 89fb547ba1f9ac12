using UnityEngine;
using System;

/// <summary>
/// Serializable, so the Inspector can show and edit these level arrays.
/// </summary>
[Serializable]
public class AllLevels
{
	public GameObject[] Levels;
}
