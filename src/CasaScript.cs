using UnityEngine;
using System.Collections;

/// <summary>
/// A player's house. It keeps the player's die, or both dice, and throws them when it is tapped while
/// readied for a human, or when ControlGame asks for a CPU, auto-roll or online player.
/// </summary>
public class CasaScript : MonoBehaviour {

	const float tiempoDeTirada = 1f;

	ControlGame.Dado dado;
	bool dosDados;
	bool preparada;
	Guante guante;
	ControlGame _controlGame;

	// Rotation that shows each face, indexed by the face. Opposite faces are half a turn apart on x,
	// as the two-dice flip expects.
	Vector3[] caras = new Vector3[] {
		Vector3.zero, new Vector3(0, 0, 0), new Vector3(90, 0, 0), new Vector3(0, 90, 0),
		new Vector3(0, 270, 0), new Vector3(270, 0, 0), new Vector3(180, 0, 0) };

	void Awake () {
		guante = GetComponent<Guante>();
		_controlGame = GameObject.FindGameObjectWithTag("Script").GetComponent<ControlGame>();
	}

	public void InicializarCasa(ControlGame.Dado _dado){
		dado = _dado;
		dosDados = false;
	}

	public void InicializarCasa2(ControlGame.Dado _dado){
		dado = _dado;
		dosDados = true;
	}

	/// <summary>
	/// A human's turn: the house takes the next tap and its pointer blinks until then.
	/// </summary>
	public void PrepararParaTirar(){
		preparada = true;
		guante.ActivarGuante();
	}

	void OnMouseDown(){
		if(preparada){
			Tirar();
		}
	}

	/// <summary>
	/// The house always throws its own dice; the die passed in is not used.
	/// </summary>
	public void OnMouseDownExterno(ControlGame.Dado _dado){
		Tirar();
	}

	void Tirar(){
		preparada = false;
		guante.DesactivarGuante();

		int numero = LanzarDado(dado.dado);
		int numero2 = 0;

		if(dosDados){
			numero2 = LanzarDado(dado.dado2);
		}

		StartCoroutine(EntregarNumeros(numero, numero2));
	}

	int LanzarDado(GameObject _dado){
		_dado.transform.GetChild(0).gameObject.FadeTo(1, 0.2f, 0);
		_dado.GetComponent<Collider>().enabled = true;
		_dado.GetComponent<DiceScript>().PonerACero();

		int numero = Random.Range(1, 7);
		_dado.RotateTo(caras[numero], tiempoDeTirada * 0.8f, 0);

		return numero;
	}

	/// <summary>
	/// Once the dice have settled, the numbers are logged and handed to ControlGame.
	/// </summary>
	IEnumerator EntregarNumeros(int numero, int numero2){
		yield return new WaitForSeconds(tiempoDeTirada);

		if(dosDados){
			Debug.Log("Jugador " + gameObject.name + " saca " + numero + " y " + numero2);
			_controlGame.RecibirNumeroDeDadoDosDados(numero, numero2);
		}
		else{
			Debug.Log("Jugador " + gameObject.name + " saca " + numero);
			_controlGame.RecibirNumeroDeDado(numero);
		}
	}
}
