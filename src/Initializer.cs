using UnityEngine;

public class Initializer : MonoBehaviour {
	
	void Awake () {
	
		Application.targetFrameRate = 60;

		SystemLanguage systemLanguage = Application.systemLanguage;

    	// Catalan systems also get "es".
    	if(systemLanguage == SystemLanguage.Spanish || systemLanguage == SystemLanguage.Catalan)
		{
			//Spanish
			Global.SetIdioma("es");
		}
		else{
			//English
			Global.SetIdioma("en");
		}
	}

	// Use this for initialization
	void Start () {
		
		// Screens taller than 768 pixels use quality level 1.
		if(Screen.height > 768){
			
			QualitySettings.SetQualityLevel(1);
		}
		
		// The language is already set in Awake before Title loads.
		Application.LoadLevel ("Title");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
