/*
 * Swaps menu background and button sprites for English versions when the language is "en".
 * Otherwise only the oca button gets its Spanish sprite, and the rest keep their scene setup.
 */
using UnityEngine;

public class TraductorScript : MonoBehaviour {
	
	public tk2dSprite fondoNewGame, fondoInfo, buttonNewGame, buttomContinue, buttonOca;
	// Use this for initialization
	void Start () {
		
		if(Global.GetIdioma() == "en")
		{
			// Fondos
			fondoNewGame.SetSprite(fondoNewGame.Collection, "FondoNewGameENG");
			fondoInfo.SetSprite(fondoInfo.Collection, "FondoInfoEng");
			
			//Botones
			buttonNewGame.SetSprite(fondoInfo.Collection, "ENG_newGame");
			buttomContinue.SetSprite(fondoInfo.Collection, "ENG_Continue");
			buttonOca.SetSprite(buttonOca.Collection, "ENG_OCA_ANDROID");
		}else {
			buttonOca.SetSprite(buttonOca.Collection, "ESP_OCA_ANDROID");
			
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
