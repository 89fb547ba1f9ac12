// Stand-in for the racing kit (namespace RGSK), not the kit itself: only what the game's scripts
// call. The kit's own race (driving, AI, timing) is not rebuilt: at a race's end the kit calls
// LevelProgression's public methods, and here the start's commands do that.
using UnityEngine;

namespace RGSK
{
	public class PlayerControl : MonoBehaviour
	{
		public enum InputTypes { Mobile }

		public bool isPause;
		public InputTypes inputType;

		public void Respawn ()
		{
			Debug.Log (gameObject.name + " respawned at the last checkpoint");
		}
	}

	public class OpponentControl : MonoBehaviour
	{
		public void RespawnRacer ()
		{
			Debug.Log (gameObject.name + " respawned at the last checkpoint");
		}
	}

	/// <summary>
	/// One race's set-up: when its level is activated it spawns the chosen car as the Player.
	/// </summary>
	public class RaceManager : MonoBehaviour
	{
		public GameObject playerCar;

		void Start ()
		{
			playerCar.tag = "Player";
			playerCar.SetActive (true);
		}
	}

	/// <summary>
	/// The on-screen controls: shows the set that the MobileControlType preference names.
	/// </summary>
	public class MobileControlManager : MonoBehaviour
	{
		public GameObject tiltControls;
		public GameObject touchControls;

		public void UpdateControls (PlayerControl player)
		{
			bool tilt = PlayerPrefs.GetString ("MobileControlType") == "Tilt";
			tiltControls.SetActive (tilt);
			touchControls.SetActive (!tilt);
		}
	}
}
