using UnityEngine;

/// <summary>
/// Holds a selected race index; it has no behaviour of its own.
/// </summary>
public class ManageRace : MonoBehaviour {
	public int SelectedRace;

	void OnEnable () {
		
	}
	
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}


}
