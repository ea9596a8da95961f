/*
 * Shows short localized notice banners for four players, each one sliding into place beside its
 * player's side of the board. MostrarAviso builds a banner (a scaled background with a text label
 * as its child), places it just off its player's anchor, adds it to that player's list and starts
 * a DeleteAviso coroutine. Each frame, Update passes every listed banner a target slot based on
 * its place in the list. DeleteAviso later sends the banner to its exit spot, removes it from the
 * list and destroys it. Nothing is shown until Activar has been called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvisosScript : MonoBehaviour {

	public Color[] colores;
	
	private Vector3 PosicionOrigen;
	private Vector3 PosicionSalida;
	/// <summary>
	/// One anchor per player index 0–3, filled in Start; every banner position is an offset from
	/// its player's anchor.
	/// </summary>
	private Vector3[] inicioJugador;
	private float offset = 1;
	private float contadorZ = 0.00001f;

	bool start;

	private Object thisLock = new Object();

	/// <summary>
	/// One list per player, oldest first; Update derives slots from list order, so removing an
	/// entry moves the later ones up.
	/// </summary>
	List<Aviso> avisos0;
	List<Aviso> avisos1;
	List<Aviso> avisos2;
	List<Aviso> avisos3;

	/// <summary>
	/// A banner in flight: terminar switches it to its exit position, and AnchoAviso is the
	/// measured text width that sets how far off the anchor it starts and ends.
	/// </summary>
	private class Aviso{
		
		public GameObject _gameObject;
		public bool terminar;
		public int jugador;
		public float AnchoAviso;
	}

	void Start () {
		
		inicioJugador = new Vector3[4];
		inicioJugador[0] = new Vector3(-13.2f, 9, -60);
		inicioJugador[1] = new Vector3(-12.41637f, -9.873777f, -60);
		inicioJugador[2] = new Vector3(13.2f, -9, -60);
		inicioJugador[3] = new Vector3(12.41637f, 9.873777f, -60);

		avisos0 = new List<Aviso>();
		avisos1 = new List<Aviso>();
		avisos2 = new List<Aviso>();
		avisos3 = new List<Aviso>();

		PosicionOrigen = new Vector3(9.57f, -7.24f, -60);

		PosicionSalida = PosicionOrigen- new Vector3(0, offset, 0);
	}
	
	void Update () {

		// The lists are created in Start, so until then Update does nothing.
		if(avisos0 == null || avisos1 == null || avisos2 == null || avisos3 == null){
			return;
		}

		int i = 0;

		foreach(Aviso aviso in avisos0){
			i++;
			
			// The newest banner gets z = 0 and older ones step further out: with three banners,
			// the first gets z = 2, the second 1 and the last 0.
			int z = avisos0.Count - i;
			
				if(aviso.terminar == false){
					
					aviso._gameObject.MoveUpdate(inicioJugador[0] + new Vector3(0, -z, 0), 1);
				}
				else{
					// The exit target matches the spawn offset set in MostrarAviso, so a finished
					// banner heads back to where it came in, keeping its stack slot.
					aviso._gameObject.MoveUpdate(inicioJugador[0] + new Vector3(-(aviso.AnchoAviso + 1), -z , 0), 1);
				}
		}

		i = 0;

		foreach(Aviso aviso in avisos1){
			i++;
			
			int z = avisos1.Count - i;
			
				if(aviso.terminar == false){
					
					// Players 1 to 3 use the same scheme rotated: stacking runs along +x, +y and
					// −x, and the exit offset runs along −y, +x and +y.
					aviso._gameObject.MoveUpdate(inicioJugador[1] + new Vector3(z, 0, 0), 1);
				}
				else{
					aviso._gameObject.MoveUpdate(inicioJugador[1] + new Vector3(z, -(aviso.AnchoAviso + 1), 0), 1);
				}
		}

		i = 0;

		foreach(Aviso aviso in avisos2){
			i++;
			
			int z = avisos2.Count - i;
			
				if(aviso.terminar == false){
					
					aviso._gameObject.MoveUpdate(inicioJugador[2] + new Vector3(0, z, 0), 1);
				}
				else{
					aviso._gameObject.MoveUpdate(inicioJugador[2] + new Vector3(aviso.AnchoAviso + 1, z, 0), 1);
				}
		}

		i = 0;

		foreach(Aviso aviso in avisos3){
			i++;
			
			int z = avisos3.Count - i;
			
				if(aviso.terminar == false){
					
					aviso._gameObject.MoveUpdate(inicioJugador[3] + new Vector3(-z, 0, 0), 1);
				}
				else{
					aviso._gameObject.MoveUpdate(inicioJugador[3] + new Vector3(-z, (aviso.AnchoAviso + 1), 0), 1);
				}
		}
	}

	IEnumerator DeleteAviso (Aviso aviso) {

		// A banner stays in place for 7 seconds, then has 3 seconds to move out before it is
		// removed.
		yield return new WaitForSeconds(7);

		aviso.terminar = true;
		
		yield return new WaitForSeconds(3);

		switch(aviso.jugador){
			case 0:
				avisos0.Remove(aviso);
				break;
			case 1:
				avisos1.Remove(aviso);
				break;
			case 2:
				avisos2.Remove(aviso);
				break;
			case 3:
				avisos3.Remove(aviso);
				break;
			default:
			break;
		}
		
		// The label was parented to this object, so destroying it removes the text as well.
		Destroy(aviso._gameObject);
	}

	public void MostrarAviso(int jugador, int idAviso, int color){

		// The notice is only shown when the player index equals the color argument.
		if(jugador != color){
			return;
		}

		lock (thisLock)
		{
			// Calls made before Activar are dropped rather than queued.
			if(start == false){
				return;
			}

			var rotacion = Quaternion.identity;
			Vector3 Posicion = inicioJugador[jugador];
			
			// Each player's banner is turned about z (180, −90, 0 and 90 degrees) to face that
			// player's side.
			switch(jugador){
			case 0:
				rotacion = Quaternion.Euler(new Vector3(0,0,180));
				break;
			case 1:
				rotacion = Quaternion.Euler(new Vector3(0,0,-90));
				break;
			case 2:
				rotacion = Quaternion.Euler(new Vector3(0,0,0));
				break;
			case 3:
				rotacion = Quaternion.Euler(new Vector3(0,0,90));
				break;
			default:
				break;
			}
			
			string idioma = Global.GetIdioma();
			
			string texto = string.Empty;
			
			// An idAviso outside 0–6 leaves the text empty; a language other than "es" or "ca"
			// falls back to English.
			if(idioma == "es"){	
				
				if(idAviso == 0) texto = "Vuelve a tirar";
				if(idAviso == 1) texto = "Cuenta 10";
				if(idAviso == 2) texto = "Cuenta 20";
				if(idAviso == 3) texto = "No puedes mover";
				if(idAviso == 4) texto = "Deshaz el puente";
				if(idAviso == 5) texto = "Vuelta a casa :(";
				if(idAviso == 6) texto = "Sacas ficha";
			}
			else if(idioma == "ca"){
				
				if(idAviso == 0) texto = "Torna a tirar";
				if(idAviso == 1) texto = "Compta 10";
				if(idAviso == 2) texto = "Compta 20";
				if(idAviso == 3) texto = "No pots moure";
				if(idAviso == 4) texto = "Desfes el pont";
				if(idAviso == 5) texto = "Torna a casa :(";
				if(idAviso == 6) texto = "Treus fitxa";
			}			
			else{
				
				if(idAviso == 0) texto = "Roll again";
				if(idAviso == 1) texto = "Count ten";
				if(idAviso == 2) texto = "Count twenty";
				if(idAviso == 3) texto = "you can't move";
				if(idAviso == 4) texto = "break the barrier";
				if(idAviso == 5) texto = "Go home :(";
				if(idAviso == 6) texto = "Let's go!";
			}

			var _aviso = new Aviso();
			_aviso.terminar = false;
			_aviso.jugador = jugador;
			
			// The label sits one unit nearer in z than the background, so it draws in front.
			var WordIn = (GameObject)Instantiate(Resources.Load("Label"), Posicion + new Vector3(0,0,-1), rotacion);
			_aviso._gameObject = (GameObject)Instantiate(Resources.Load("Aviso"), Posicion, rotacion);
			// The width is measured before the text is set, and it drives both the background
			// scale and the slide distance.
			float ancho = WordIn.GetComponent<SpriteText>().GetWidth(texto);
			_aviso.AnchoAviso = ancho;
			WordIn.GetComponent<SpriteText>().Text = texto;
			_aviso._gameObject.transform.localScale = new Vector3(ancho + 0.4f, 0.7f, 1);
			// The label is parented after scaling; Unity keeps its world scale, so it moves with
			// the background but is not stretched.
			WordIn.transform.parent = _aviso._gameObject.transform;
			
			if(jugador == 0){
				
				_aviso._gameObject.transform.position = inicioJugador[0] + new Vector3(-(_aviso.AnchoAviso + 1), 0, 0);
			}
			if(jugador == 1){
				
				_aviso._gameObject.transform.position = inicioJugador[1] + new Vector3(0, -(_aviso.AnchoAviso + 1), 0);
			}
			if(jugador == 2){
				
				_aviso._gameObject.transform.position = inicioJugador[2] + new Vector3((_aviso.AnchoAviso + 1), 0, 0);
			}
			if(jugador == 3){
				
				_aviso._gameObject.transform.position = inicioJugador[3] + new Vector3(0, (_aviso.AnchoAviso + 1), 0);
			}
			
			WordIn.GetComponent<SpriteText>().SetColor(Color.white);
			
			switch(jugador){
			case 0:
				avisos0.Add(_aviso);		
				break;
			case 1:
				avisos1.Add(_aviso);		
				break;
			case 2:
				avisos2.Add(_aviso);		
				break;
			case 3:
				avisos3.Add(_aviso);		
				break;
			default:
				break;
			}
		
			// The coroutine runs on this component, so disabling or destroying it stops pending
			// removals.
			StartCoroutine(DeleteAviso(_aviso));
		}
	}

	public void Activar(){
		start = true;
	}
}
