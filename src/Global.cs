/*
 * Static game settings that stay alive across scene loads: language, rule options and per-player
 * dice and player types. Each integer rule setter stores false for 0 and true for any other value.
 */
using UnityEngine;

public static class Global {

	static bool juegoPorEquipos;
	static bool americanEdition;
	static bool primeraFichaFuera;
	static bool puentesmulticolor;
	static bool sieteVale12;
	static bool autoTirarDado;
	static bool moviendoFicha;
	static bool dosDados;
	
	static int[] tipoDeDado = new int[4];
	static int[] tipoDeJugador = new int[4];

	/// <summary>
	/// Initializer sets this at startup; it is null before then.
	/// </summary>
	static string idioma;

	public static string GetIdioma(){
		return idioma;
	}

	public static void SetIdioma(string _string){
		idioma = _string;
	}

	public static bool GetJuegoPorEquipos(){
		return juegoPorEquipos;
	}

	public static void SetJuegoPorEquipos(int valueIn){
		
		if(valueIn == 0){
			juegoPorEquipos = false;
		}
		else{
			juegoPorEquipos = true;
		}
	}
	
	public static void SetMoviendoFicha(bool valor){
		moviendoFicha = valor;
	}

	public static bool GetMoviendoFicha(){
		return moviendoFicha;
	}
	
	public static bool GetAmericanEdition(){
		return americanEdition;
	}
	
	public static void SetAmericanEdition(int valueIn){
		
		if(valueIn == 0){
			americanEdition = false;
		}
		else{
			americanEdition = true;
		}
	}
	
	public static bool GetPrimeraFichaFuera(){
		return primeraFichaFuera;
	}
	
	public static void SetPrimeraFichaFuera(int valueIn){
		
		if(valueIn == 0){
			primeraFichaFuera = false;
		}
		else{
			primeraFichaFuera = true;
		}
	}
	
	public static bool GetPuentesmulticolor(){
		return puentesmulticolor;
	}
	
	public static void SetPuentesmulticolor(int valueIn){
		
		if(valueIn == 0){
			puentesmulticolor = false;
		}
		else{
			puentesmulticolor = true;
		}
	}
	
	public static bool GetAutoTirar(){
		return autoTirarDado;
	}
	
	public static void SetAutoTirar(int valueIn){
	
		if(valueIn == 0){
			autoTirarDado = false;
		}
		else{
			autoTirarDado = true;
		}
	}
	
	public static bool GetDosDados(){
		return dosDados;
	}
	
	public static void SetDosDados(int valueIn){
		
		if(valueIn == 0){
			dosDados = false;
		}
		else{
			dosDados = true;
		}
	}
	
	
	public static bool GetSieteVale12(){
		return sieteVale12;
	}
	
	public static void SetSieteVale12(int valueIn){
		
		if(valueIn == 0){
			sieteVale12 = false;
		}
		else{
			sieteVale12 = true;
		}
	}
	
	/// <summary>
	/// jugador must be 0–3; any other index throws IndexOutOfRangeException.
	/// </summary>
	public static int GetTipoDeDado(int jugador){
		
		return tipoDeDado[jugador];
	}
	
	public static void SetTipoDeDado(int valueIn, int jugador){
		
		tipoDeDado[jugador] = valueIn;
	}

	public static int GetTipoDeJugador(int jugador){
		
		return tipoDeJugador[jugador];
	}
	
	public static void SetTipoDeJugador(int valueIn, int jugador){
		
		tipoDeJugador[jugador] = valueIn;
	}
	
	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	public static float CalcularTiempoReal(float segundos){
	
		return segundos;
	}
}
