using UnityEngine;

/// <summary>
/// No behaviour yet. All callbacks are empty.
/// </summary>
public class TestRetina : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}

    
	
	// Update is called once per frame
	void Update () {
	
	}

    // Use this for initialization
    void Start() {

    }


}
