using UnityEngine;
using DG.Tweening;

/// <summary>
/// A token. It walks its own colour's track square by square: relative 0 is home, 1 the start square,
/// 65 to 71 the colour's stretch and 72 the goal square (meta). It is done (movimientoHecho) whenever
/// it is neither moving nor waiting for a tap.
/// </summary>
public class Ficha : MonoBehaviour {

	const float tiempoPorCasilla = 0.15f;
	const float tiempoDeSalida = 0.4f;

	int jugador;
	int jugadorOriginal;
	int posicionRelativa;
	CasillaScript casilla;
	CasillaScript casillaDeSalida;
	bool movimientoHecho = true;
	bool seleccionable;
	Vector3 lastPosition;
	ControlGame _controlGame;

	// Landing square of the one-die move (1), or of the two-dice moves 1 (die 1), 2 (die 2) and
	// 3 (the sum). 0 means no such move.
	int[] destinos = new int[4];
	int movimientoSeleccionado;

	void Awake () {
		_controlGame = GameObject.FindGameObjectWithTag("Script").GetComponent<ControlGame>();
		DesactivarCollider();
	}

	public void SetJugador(int _jugador){
		jugador = _jugador;
	}

	public int GetJugador(){
		return jugador;
	}

	public void SetJugadorOriginal(int _jugador){
		jugadorOriginal = _jugador;
	}

	public int GetJugadorOriginal(){
		return jugadorOriginal;
	}

	public void AsignarNumeroDeCasilla(CasillaScript _casilla){
		casilla = _casilla;
	}

	public CasillaScript DevuelveCasilla(){
		return casilla;
	}

	public void AsignarNumeroDeCasillaDeSalida(CasillaScript _casilla){
		casillaDeSalida = _casilla;
	}

	public int GetPosicionRelativa(){
		return posicionRelativa;
	}

	public void SetMovimientoHecho(bool valor){
		movimientoHecho = valor;
	}

	public bool GetMovimientoHecho(){
		return movimientoHecho;
	}

	public void SetLastPosition(Vector3 posicion){
		lastPosition = posicion;
	}

	public void Colorizar(Color color){
		GetComponent<Renderer>().material.color = color;
	}

	/// <summary>
	/// Its own track, even when a partner plays it after a team swap.
	/// </summary>
	CasillaScript Casilla(int relativa){
		return _controlGame.DevuelveCasillaAPartirDeNumero(relativa, jugador);
	}

	/// <summary>
	/// A move is possible only from the track, up to the goal square, when no square on the way holds a
	/// bridge, and when the landing square is the goal or holds fewer than two tokens.
	/// </summary>
	int CalcularDestino(int numero){
		if(numero <= 0 || posicionRelativa == 0 || posicionRelativa + numero > 72){
			return 0;
		}

		int destino = posicionRelativa + numero;

		for(int i = posicionRelativa + 1; i <= destino; i++){
			if(Casilla(i).AlbergoPuente()){
				return 0;
			}
		}

		CasillaScript llegada = Casilla(destino);

		if(!llegada.meta && llegada.DevolverFichasQueAlbergo() >= 2){
			return 0;
		}

		return destino;
	}

	public void CalcularPosicionDeDestino(int numero){
		destinos[1] = CalcularDestino(numero);
		destinos[2] = 0;
		destinos[3] = 0;
	}

	public void CalcularPosicionDeDestinoDosDados(int numero1, int numero2, int suma){
		destinos[1] = CalcularDestino(numero1);
		destinos[2] = CalcularDestino(numero2);
		destinos[3] = CalcularDestino(suma);
	}

	public bool TieneMovimiento(){
		return destinos[1] != 0 || destinos[2] != 0 || destinos[3] != 0;
	}

	bool HayEnemigo(int movimiento){
		return destinos[movimiento] != 0 && Casilla(destinos[movimiento]).HayEnemigoEnEstaCasilla(this);
	}

	bool HaySeguro(int movimiento){
		return destinos[movimiento] != 0 && Casilla(destinos[movimiento]).seguro;
	}

	public bool HayEnemigoEnDestino(){
		return HayEnemigo(1);
	}

	public bool HayEnemigoEnDestino2(){
		return HayEnemigo(2);
	}

	public bool HayEnemigoEnDestino3(){
		return HayEnemigo(3);
	}

	public bool HaySeguroEnDestino(){
		return HaySeguro(1);
	}

	public bool HaySeguroEnDestino2(){
		return HaySeguro(2);
	}

	public bool HaySeguroEnDestino3(){
		return HaySeguro(3);
	}

	public bool EstoyEnSeguro(){
		return casilla != null && casilla.seguro;
	}

	public void seleccionarMovimiento(int movimiento){
		movimientoSeleccionado = movimiento;
	}

	public void MoverACasillaDeDestino(){
		if(destinos[1] != 0){
			Caminar(destinos[1], 0);
		}
	}

	/// <summary>
	/// Plays the move that seleccionarMovimiento chose, else the first possible of 1, 2 and 3.
	/// </summary>
	public void MoverACasillaDeDestinoDosDados(){
		int movimiento = movimientoSeleccionado;
		movimientoSeleccionado = 0;

		if(movimiento < 1 || movimiento > 3 || destinos[movimiento] == 0){
			movimiento = 0;
			for(int i = 3; i >= 1; i--){
				if(destinos[i] != 0){
					movimiento = i;
				}
			}
		}

		if(movimiento != 0){
			Caminar(destinos[movimiento], movimiento);
		}
	}

	/// <summary>
	/// Leaves its square and walks square by square to the destination. movimiento is the two-dice move
	/// played, 0 with one die.
	/// </summary>
	void Caminar(int destino, int movimiento){
		_controlGame.AsignarUltimaFichaMovida(this);
		movimientoHecho = false;
		SalirDeLaCasilla();

		Sequence camino = DOTween.Sequence();
		for(int i = posicionRelativa + 1; i <= destino; i++){
			camino.Append(transform.DOMove(Casilla(i).transform.position, tiempoPorCasilla));
		}
		camino.OnComplete(() => Llegar(Casilla(destino), destino, movimiento));
	}

	/// <summary>
	/// From home onto its start square.
	/// </summary>
	public void NewMoverACasilla(CasillaScript salida, int relativa){
		_controlGame.AsignarUltimaFichaMovida(this);
		movimientoHecho = false;

		Ir(salida.transform.position, () => Llegar(salida, relativa, 0));
	}

	/// <summary>
	/// One step straight to that spot, then what follows.
	/// </summary>
	void Ir(Vector3 posicion, TweenCallback alLlegar){
		DOTween.Sequence().Append(transform.DOMove(posicion, tiempoDeSalida)).OnComplete(alLlegar);
	}

	/// <summary>
	/// On the landing square: takes a lone enemy, joins the square, counts a goal, then reports the move.
	/// The capture is asked before the token takes its new place, so a token coming out of home (still at
	/// 0) follows the exit-square rule.
	/// </summary>
	void Llegar(CasillaScript llegada, int destino, int movimiento){
		Ficha victima = llegada.TengoFichaParaMatar(this);

		if(victima != null){
			victima.MuertePorSeis(_controlGame.CrearPosicionDentroDeCasa(victima.GetJugadorOriginal()));
			_controlGame.IntermediarioAvisos(victima.GetJugador(), 5);
			_controlGame.SetDadoAlternatiu(20);
		}

		Entrar(llegada, destino);

		if(llegada.meta){
			_controlGame.SetDadoAlternatiu(10);

			if(llegada.DevolverFichasQueAlbergo() == 4){
				if(Global.GetJuegoPorEquipos()){
					_controlGame.CambioConCompanyero(jugador);
				}
				else{
					_controlGame.HaGanado(jugador);
				}
				_controlGame.AnimacionAGanado(jugador);
			}
		}

		if(movimiento == 0){
			_controlGame.RecibirMovimientoExterno();
		}
		else{
			_controlGame.RecibirMovimientoExternoDosDados(movimiento);
		}

		movimientoHecho = true;
	}

	/// <summary>
	/// Takes its place on the square; a goal square counts it.
	/// </summary>
	void Entrar(CasillaScript llegada, int relativa){
		posicionRelativa = relativa;
		casilla = llegada;
		llegada.SumaFichasQueAlbergo(this);
		llegada.Reorganizar();

		if(llegada.meta){
			_controlGame.SumarFichaEnMeta(jugador);
		}
	}

	void SalirDeLaCasilla(){
		if(casilla != null){
			casilla.PrepararParaLaSalida(this);
			casilla.RestaFichasQueAlbergo(this);
		}
	}

	/// <summary>
	/// Puts back a token of a saved match, or of the first-token-out option, on that square of its track.
	/// </summary>
	public void MoverCasillaAPosicionGuardada(int relativa, int _jugador){
		CasillaScript destino = _controlGame.DevuelveCasillaAPartirDeNumero(relativa, _jugador);
		movimientoHecho = false;

		Ir(destino.transform.position, () => {
			Entrar(destino, relativa);
			movimientoHecho = true;
		});
	}

	/// <summary>
	/// Back home, to that spot.
	/// </summary>
	public void MuertePorSeis(Vector3 posicion){
		SalirDeLaCasilla();
		casilla = null;
		posicionRelativa = 0;
		movimientoHecho = false;
		lastPosition = posicion;

		transform.DOKill();
		Ir(posicion, () => movimientoHecho = true);

		_controlGame.SumarFichasEnCasa(jugadorOriginal);
	}

	public void MoverSinAlterar(Vector3 posicion){
		transform.DOKill();
		transform.DOMove(posicion, tiempoDeSalida);
	}

	/// <summary>
	/// A human's turn: the token takes a tap, and is not done until then.
	/// </summary>
	public void activarFichasParaMover(){
		seleccionable = true;
		movimientoHecho = false;
		GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// A token that was waiting for a tap is done; one that is moving goes on.
	/// </summary>
	public void DesactivarCollider(){
		if(seleccionable){
			movimientoHecho = true;
		}
		seleccionable = false;
		GetComponent<Collider>().enabled = false;
	}

	void OnMouseDown(){
		if(!seleccionable){
			return;
		}

		_controlGame.DesactivarColliders();

		if(Global.GetDosDados()){
			MoverACasillaDeDestinoDosDados();
		}
		else{
			MoverACasillaDeDestino();
		}
	}
}
