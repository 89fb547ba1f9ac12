using UnityEngine;
using RGSK;

public class AutoRespawn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnCollisionEnter(Collision other)
	{
		// Player-tagged objects respawn through PlayerControl, opponents through OpponentControl.
		if (other.gameObject.tag == "Player")
		{
			other.gameObject.GetComponent<PlayerControl>().Respawn();
		}
		else if (other.gameObject.GetComponent<OpponentControl>() != null)
		{
			other.gameObject.GetComponent<OpponentControl>().RespawnRacer();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

}
