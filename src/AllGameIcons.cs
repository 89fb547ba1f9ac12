using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The promoted games' icons: while they are changing, each one swaps to another icon at random
/// every changeTime seconds.
/// </summary>
public class AllGameIcons : MonoBehaviour {

	public static AllGameIcons instance;
	public Image[] GameIcons;
	public Sprite[] Icons;
	public float changeTime = 3f;

	void Awake ()
	{
		instance = this;
	}

	public void ChangeRandomIcons ()
	{
		CancelInvoke ("ChangeIcons");
		ChangeIcons ();
	}

	public void StopChangingIcons ()
	{
		CancelInvoke ("ChangeIcons");
	}

	void ChangeIcons ()
	{
		for (int a = 0; a < GameIcons.Length; a++) {
			// Moving 1 to Length - 1 places on from the current icon always gives another one.
			int current = System.Array.IndexOf (Icons, GameIcons [a].sprite);
			GameIcons [a].sprite = Icons [(current + Random.Range (1, Icons.Length)) % Icons.Length];
		}
		Invoke ("ChangeIcons", changeTime);
	}
}
