/*
 * Slides a top and a bottom pause panel in and out each frame toward one of two x positions,
 * chosen by menuFuera. PauseMenu wires the yes and no buttons by method name to VolverAlMenu and
 * EsconderMenu, then opens the panels. The pause button's collider is off while the panels are
 * out.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour {

	public GameObject superior, inferior, PauseButton, TextoSuperiorContenedor, botonSiContenedor, botonNoContenedor, ControlGameOb;
	private SpriteText TextoSuperior;
	private UIButton botonSi, botonNo;
	private ControlGame _controlGame;
	
	private float zPos;
	private bool menuFuera;

	// Use this for initialization
	void Start () {
		// Keeps the panels at their starting depth, since both targets reuse this z.
		zPos = superior.transform.position.z;
		
		TextoSuperior = TextoSuperiorContenedor.GetComponent<SpriteText>();
		botonSi = botonSiContenedor.GetComponent<UIButton>();
		botonNo = botonNoContenedor.GetComponent<UIButton>();
		
		_controlGame = ControlGameOb.GetComponent<ControlGame>();
	}
	
	// Update is called once per frame
	void Update () {

		if(menuFuera) {
			superior.MoveUpdate(new Vector3(25f,0,zPos), 1f);
			inferior.MoveUpdate(new Vector3(4f,0,zPos), 1f);
		}
		else {
			superior.MoveUpdate(new Vector3(27.2f,0,zPos), 1f);
			inferior.MoveUpdate(new Vector3(2f,0,zPos), 1f);
		}

	}
	
	public void SacarMenu() {
		menuFuera = true;
		// Disabled so the pause button cannot be pressed again while the panels are open.
		PauseButton.GetComponent<Collider>().enabled = false;
	}
	
	public void EsconderMenu() {
		menuFuera = false;
		PauseButton.GetComponent<Collider>().enabled = true;
	}
	
	public void VolverAlMenu() {
		TextoSuperior.Text = "Loading";
		
		// The button labels are blanked before the Title scene loads.
		botonSi.Text = string.Empty;
		botonNo.Text = string.Empty;
		
		Application.LoadLevel("Title");
	}
	
	public void PauseMenu() {
        botonNo.methodToInvoke = "EsconderMenu";
        botonNo.scriptWithMethodToInvoke=this;

        botonSi.methodToInvoke = "VolverAlMenu";
        botonSi.scriptWithMethodToInvoke = this;

        TextoSuperior.Text = "Salir?";

		SacarMenu();
	}
}
