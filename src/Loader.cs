using UnityEngine;

public class Loader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
