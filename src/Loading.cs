using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts loading the gameplay scene asynchronously as soon as this scene starts.
/// </summary>
public class Loading : MonoBehaviour {

	public GameObject LoadingImage;
	AsyncOperation async;

	void Start()
	{
		async = SceneManager.LoadSceneAsync ("GamePlay");
	}
		
	// Update is called once per frame
	void Update () 
	{
	}

}
