using UnityEngine;

public class ActivateMapPath : MonoBehaviour {
    public GameObject Mappath;
    /// <summary>
    /// Turns the assigned path object on once, when this component starts.
    /// </summary>
    void Start () {
        Mappath.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
