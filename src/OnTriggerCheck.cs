using UnityEngine;

/// <summary>
/// Logs each trigger entry; it has no other effect.
/// </summary>
public class OnTriggerCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter (Collider other)
	{
		Debug.Log ("Entry");
	}
}
