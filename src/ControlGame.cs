/*
 * Runs a four-seat parchís match: it builds the per-colour square tables, spawns tokens and dice
 * from saved settings, and drives turns through a state machine whose states are coroutines found
 * by name. Each state coroutine sets state and calls NextState, so a turn normally runs TirarDado,
 * ComprobarCinco, CalcularPosiciones, MoverFicha, SiguienteTurno and back to TirarDado. Houses,
 * dice, tokens and the dialog plugin call back through the public methods to report rolls,
 * finished moves, bonus moves, wins and button presses. The per-seat records in jugadores,
 * TurnoJugador and the pending die values carry state between those calls, and positions are saved
 * whenever the turn passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Prime31;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One instance runs the whole match. It needs the tagged scene objects (Casa, Casilla, Rodaoret,
/// AudioManager, SecondCamera) and the Resources prefabs to be present. The colores array must hold
/// at least four entries, because RellenarJugadores indexes it by seat.
/// </summary>
public class ControlGame : MonoBehaviour
{
    /// <summary>
    /// Shows the end-of-match messages. Pause and "continue?" questions use the native
    /// EtceteraAndroid dialog instead, whose answer arrives in alertButtonClicked.
    /// </summary>
    public WinAlertScript winAlert;
    public int yoSoyElJugador = 2;

    /// <summary>
    /// Dice bundle for one seat. Because it is a struct, an assignment such as ultimoDado =
    /// dados[TurnoJugador] copies the fields, while the GameObjects they point at stay shared.
    /// </summary>
    public struct Dado
    {
        public GameObject dado;
        /// <summary>
        /// Second die, created only when two-dice mode (Global.GetDosDados) is on; otherwise it
        /// stays null.
        /// </summary>
        public GameObject dado2;
        public int jugador;
        /// <summary>
        /// Resting point of the seat's dice, taken from CrearPosicionDentroDeCasaParaDado.
        /// </summary>
        public Vector3 casa;
    }


    // ALERTS
    public enum EstadoAlerts
    {
        /// <summary>
        /// Tells alertButtonClicked which question the open dialog asked, since every button press
        /// arrives through that one callback.
        /// </summary>
        EsperandoPause,
        EsperandoContinuar,
        EsperandoFinalizado
    }

    /// <summary>
    /// Each member name plus the suffix "State" must match a private instance coroutine of this
    /// class, because NextState looks the method up by reflection. Renaming only one side makes
    /// NextState fail at run time.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// First member, so it is the default value of state and the first state Start launches.
        /// </summary>
        CargarPartida,
        SiguienteTurno,
        TirarDado,
        ComprobarCinco,
        CalcularPosiciones,
        MoverFicha
    }

    private GameObject[] casillasTemporal;

    /// <summary>
    /// Every board square, indexed by its CasillaScript.numero. It has 101 slots so that numbers up
    /// to 100 fit; slot 0 stays empty.
    /// </summary>
    private GameObject[] casillas;

    /// <summary>
    /// Per-colour routes, indexed by the token's relative step 1..72. Steps 1..64 walk the shared
    /// loop from that colour's exit, and steps 65..72 are the colour's own final stretch. Index 0
    /// is unused.
    /// </summary>
    private GameObject[] casillasAzul;

    private GameObject[] casillasRojo;

    private GameObject[] casillasVerde;

    private GameObject[] casillasAmarillo;

    /// <summary>
    /// Per-seat record. In team play, JugarConLasFichasDelCompanero overwrites a slot with the
    /// partner's record, so two seat indices can then refer to the same object.
    /// </summary>
    private class Jugador
    {
        /// <summary>
        /// Square where the seat's tokens enter the board. AsignarCasillaDeSalida sets it to step 1
        /// of the seat's colour route.
        /// </summary>
        public CasillaScript casillaDeSalida;
        public int numero;
        public bool activado;
        public GameObject[] fichas;
        public Ficha[] fichasScripts;
        /// <summary>
        /// Tokens still at home, starting at 4. It is lowered when a token leaves
        /// (sacarFichaDeCasa, MoverCasillaGuardada) and raised through SumarFichasEnCasa.
        /// </summary>
        public int fichasEnCasa;
        public int fichasEnMeta;
        /// <summary>
        /// Die value still to be played; 0 means it was used up or forfeited. In two-dice mode,
        /// ultimoNumeroSacado2 holds the second die.
        /// </summary>
        public int ultimoNumeroSacado;
        public int ultimoNumeroSacado2;
        /// <summary>
        /// Counts consecutive sixes with one die, or consecutive doubles with two. Another one
        /// while this is 2 triggers the penalty in RecibirNumeroDeDado and
        /// RecibirNumeroDeDadoDosDados.
        /// </summary>
        public int numeroDeSeisesSacados;
        /// <summary>
        /// Token that the penalty sends home. It is set through AsignarUltimaFichaMovida and
        /// cleared when the turn passes.
        /// </summary>
        public Ficha ultimaFichaMovida;
        public bool onlinePlayer;
    }

    public bool onlinePlayer1;
    public bool onlinePlayer2;
    public bool onlinePlayer3;
    public bool onlinePlayer4;
    public GameObject GestorAvisos;
    private AvisosScript _avisosScript;

    /// <summary>
    /// Seat index 0..3 whose turn it is. Empezar overwrites it after the starting spin, or the
    /// saved value does when a game is resumed.
    /// </summary>
    private int TurnoJugador = 1;

    private float tiempoAplausos = 9f;

    /// <summary>
    /// -1 means no winner is pending. HaGanado stores a seat here, and SiguienteTurnoState handles
    /// it and clears it. aGanadoUnEquipo becomes 0 for the team of seats 0 and 2, and 1 for seats 1
    /// and 3.
    /// </summary>
    private int aGanadoUnJugador = -1;
    private int aGanadoUnEquipo = -1;

    /// <summary>
    /// Members of each team still playing. JugarConLasFichasDelCompanero lowers the count, and a
    /// team wins when its count reaches 0.
    /// </summary>
    private int yellowRedTeam = 2; // Roojo - amarillo
    private int greenBlueTeam = 2; // Verde - azul

    private int jugadoresJugando = 4;

    /// <summary>
    /// Per-seat flag set to 1 by CambioConCompanyero. The next SiguienteTurno in team play clears
    /// it and hands that seat its partner's tokens.
    /// </summary>
    private int[] jugadorParaCambiarPorCompanyero = new int[4];

    /// <summary>
    /// True for seats whose saved player type is 1. Those seats roll without input in
    /// TirarDadoState and have their moves picked in ActivarFichas.
    /// </summary>
    private bool[] CPU;

    private Dado[] dados;

    private GameObject[] casas;

    private CasaScript[] casasScripts;

    private Vector3[] posicionesDados;

    private RodaoretScript rodaoret;

    /// <summary>
    /// Copy of the current seat's dice, taken in EsperarAQueVuelvaElDado. SiguienteTurno fades and
    /// disables these objects once their values are used.
    /// </summary>
    private Dado ultimoDado;

    private NetworkView server;

    /// <summary>
    /// When set, TirarDadoState starts every seat's roll without waiting for a tap.
    /// </summary>
    private bool autoTirar;

    private bool moverAutoSiSoloHayUna;

    /// <summary>
    /// Set when both dice show the same value. It grants another roll once both values are spent
    /// and allows the opposite-face flip in SiguienteTurno.
    /// </summary>
    private bool dadosDobles;

    private bool fichaMovida;

    private MyAudioManager audioManager;

    /// <summary>
    /// Holds all 16 tokens, laid out as token*4 + seat, so seat 2's token 1 sits at index 6.
    /// GuardarPartida saves in this order and CargarPartidaState reads it back the same way.
    /// </summary>
    private Ficha[] fichasScripts;

    private CamaraControl _camaraControl;

    private string connectToIP = "192.168.1.101";
    private int connectPort = 25001;

    Vector3 fingerMoverVector;

    bool arrastrable;

    public bool onlineGame = true;

    EstadoAlerts estadoAlerts;

    GameObject Tablero;

    Jugador[] jugadores;

    int dedo;

    public Color[] colores;

    /// <summary>
    /// Current state; NextState runs the coroutine named after it.
    /// </summary>
    public State state;

    int numeroDeJugadores;

    /// <summary>
    /// Pending bonus move (10 or 20 from SetDadoAlternatiu), or 0 when there is none. It is played
    /// before the turn passes and reset once used.
    /// </summary>
    int dadoAlternatiu = 0;
    /// <summary>
    /// Counted once by ContarJugadors. Outside team play a win lowers both counters, and the match
    /// ends when no human seat or fewer than two seats remain.
    /// </summary>
    int numeroDeJugadoresHumanos;

    /// <summary>
    /// True while a dialog is open. SiguienteTurnoState does not call NextState until this is
    /// cleared.
    /// </summary>
    bool waitingForAlert;

    /// <summary>
    /// Tokens barred from the next ActivarFichas pass. It is filled when two of the seat's
    /// candidate tokens share a square on doubles, and it is emptied on every pass.
    /// </summary>
    List<Ficha> listaNegra;

    /// <summary>
    /// True while the two-dice flip animation runs. EsperandoRotacion clears it, and
    /// SiguienteTurnoState waits on it.
    /// </summary>
    private bool waitingForTween;
    /// <summary>
    /// Limits the opposite-face flip to once per roll; RecibirNumeroDeDadoDosDados resets it.
    /// </summary>
    private bool chivato;

    /// <summary>
    /// Die value set aside so that a bonus can take its slot in two-dice mode. It goes back into
    /// the slot once the bonus move is played or turns out to be impossible.
    /// </summary>
    private int intercanviDauAlternatiu;

    /// <summary>
    /// Raised by Empezar. On a new game, CargarPartidaState waits for it before going on.
    /// </summary>
    bool EsperarRodaoret;

    int lastNumbersA; // Utilitzem ultims al ser reves els dados, per actualitzara z la posicio accedim per ultims i per l'original a ultimoNumeroSacado
    int lastNumbersB; // Utilitzem ultims al ser reves els dados, per actualitzara z la posicio accedim per ultims i per l'original a ultimoNumeroSacado

    private void OnEnable()
    {
    }

    /// <summary>
    /// Removes the subscription made in Start, so the plugin no longer calls back into this object
    /// once it is disabled or the level changes.
    /// </summary>
    void OnDisable()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
    }

    // When the dialog is closed print the button that was clicked
    void alertButtonClicked(string buttonText)
    {
        // Pause question: both "Si" and "Yes" mean leave, matching the yes label PauseMenu picks
        // by language. "No" simply resumes the game.
        if (estadoAlerts == EstadoAlerts.EsperandoPause)
        {
            if  (buttonText == "Si" || buttonText == "Yes")
            {
                VolverAlMenu();
            }
        }
        else if (estadoAlerts == EstadoAlerts.EsperandoContinuar)
        {
            // Continue question after a player finishes: only "No" leaves, and any other button
            // keeps playing.
            if (buttonText == "No")
            {
                VolverAlMenu();
            }
        }
        else if (estadoAlerts == EstadoAlerts.EsperandoFinalizado)
        {
            // Match over: any button returns to the title.
            VolverAlMenu();
        }

        // Cleared whatever was pressed, which lets SiguienteTurnoState go on.
        waitingForAlert = false;
    }

    /// <summary>
    /// Adds to the counters without resetting them, so it must run only once. CargarPartidaState
    /// calls it after every seat is settled.
    /// </summary>
    void ContarJugadors()
    {
        for (int i = 0; i < 4; i++)
        {
            if (jugadores[i].activado == true)
            {
                numeroDeJugadores++;

                if (CPU[i] == false)
                {
                    numeroDeJugadoresHumanos++;
                }
            }
        }
    }

    /// <summary>
    /// Opens the native yes/no dialog that asks whether to go back to the title. The text is chosen
    /// for "es" or "ca", and any other language gets English.
    /// </summary>
    public void PauseMenu()
    {
        string lang = Global.GetIdioma();
        string title = string.Empty;
        string cuerpo = string.Empty;
        string yesButton = "Si";

        if (lang == "es")
        {
            title = "Volver al menu principal?";
        } 
        else if (lang == "ca")
        {
            title = "Tornar al menu principal?";
        }
        else
        {
            title = "Back to title?";
        }

        if (lang == "es")
        {
            cuerpo = "Puedes continuar despues la partida";
        }
        else if (lang == "ca")
        {
            cuerpo = "Pots continuar la partida en qualsevol moment";
        }
        else
        {
            cuerpo = "The game will be saved";
            yesButton = "Yes";
        }
        
        // Set before the dialog appears, so alertButtonClicked reads the answer as a pause answer.
        estadoAlerts = EstadoAlerts.EsperandoPause;

        EtceteraAndroid.showAlert(title, cuerpo, yesButton, "No");

        // A turn that reaches SiguienteTurnoState waits on this flag before moving to its next
        // state.
        waitingForAlert = true;
    }

    /// <summary>
    /// Hides the canvas, moves the main camera away, turns off the SecondCamera object and loads
    /// the Title scene.
    /// </summary>
    public void VolverAlMenu()
    {
        GameObject.Find("Canvas").SetActive(false);
        Camera.main.transform.position = new Vector3(100, 100, Camera.main.transform.position.z);
        GameObject.FindGameObjectWithTag("SecondCamera").active = false;
        Application.LoadLevel("Title");
    }

    /// <summary>
    /// Setup order matters. The dados and CPU arrays must exist, and the saved settings must be
    /// loaded, before RellenarJugadores fills them. Houses and squares must be mapped first,
    /// because players read house positions and start squares.
    /// </summary>
    void Awake()
    {
		dados = new Dado[4];

        CPU = new bool[4];

		SetGlobalValuesFromDisk();

        jugadorParaCambiarPorCompanyero[0] = 0;
        jugadorParaCambiarPorCompanyero[1] = 0;
        jugadorParaCambiarPorCompanyero[2] = 0;
        jugadorParaCambiarPorCompanyero[3] = 0;

        fichasScripts = new Ficha[16];

        listaNegra = new List<Ficha>();

        // Both tagged objects must be in the scene; a missing tag makes these lines throw.
        rodaoret = GameObject.FindGameObjectWithTag("Rodaoret").GetComponent<RodaoretScript>();
		audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<MyAudioManager>();

		RellenarCasas();
		RellenarCasillas();
		RellenarJugadores();

		// Read after SetGlobalValuesFromDisk, so it reflects the saved setting.
		autoTirar = Global.GetAutoTirar();
        _avisosScript = GestorAvisos.GetComponent<AvisosScript>();

        Application.targetFrameRate = 60;

    }

    /// <summary>
    /// Subscribes to dialog answers, starts the camera, marks the CPU seats and launches the first
    /// state.
    /// </summary>
    void Start()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
        _camaraControl = Camera.main.GetComponent<CamaraControl>();
        _camaraControl.Empezar();
        MostrarCartelesCPU();
        // Unless it was set in the Inspector, state still holds its default CargarPartida here, so
        // this starts CargarPartidaState.
        NextState();
	}

	/// <summary>
	/// Copies the menu's saved choices into Global: the player type and dice style for each of the
	/// four seats, then the rule switches. Both loaded arrays must hold at least four entries.
	/// </summary>
	private void SetGlobalValuesFromDisk()
	{
		var tipoDeJugador = EasySave.loadIntArray("TipoDeJugador");
		var tipoDeDado = EasySave.loadIntArray("TipoDeDado");

		Global.SetTipoDeJugador(tipoDeJugador[0], 0);
		Global.SetTipoDeJugador(tipoDeJugador[1], 1);
		Global.SetTipoDeJugador(tipoDeJugador[2], 2);
		Global.SetTipoDeJugador(tipoDeJugador[3], 3);

		Global.SetTipoDeDado(tipoDeDado[0], 0);
		Global.SetTipoDeDado(tipoDeDado[1], 1);
		Global.SetTipoDeDado(tipoDeDado[2], 2);
		Global.SetTipoDeDado(tipoDeDado[3], 3);

		Global.SetPuentesmulticolor(EasySave.loadInt("PuentesMulticolor"));
        Global.SetDosDados(EasySave.loadInt("SuperParchis"));
        Global.SetPrimeraFichaFuera(EasySave.loadInt("PrimeraFichaFuera"));
        Global.SetJuegoPorEquipos(EasySave.loadInt("JuegoPorEquipos"));
        Global.SetAutoTirar(EasySave.loadInt("Autotirar"));
        Global.SetSieteVale12(EasySave.loadInt("seisCuenta7"));
	}

    /// <summary>
    /// Indexes the four houses by seat and caches their CasaScript components.
    /// </summary>
    void RellenarCasas()
    {
        casas = new GameObject[4];

        casasScripts = new CasaScript[4];

        posicionesDados = new Vector3[4];

        int x = 122;
        int y = 90;

        posicionesDados[0] = new Vector3(-x, y, -10);
        posicionesDados[1] = new Vector3(-x, -y, -10);
        posicionesDados[2] = new Vector3(x, -y, -10);
        posicionesDados[3] = new Vector3(x, y, -10);

        GameObject[] tempCasasArray = GameObject.FindGameObjectsWithTag("Casa");

        foreach (var casa in tempCasasArray)
        {
            // Each house object's name must parse as its seat number 0..3. Any other name throws
            // here, or leaves a slot empty so the next loop throws.
            casas[int.Parse(casa.name)] = casa;
        }

        for (int i = 0; i < 4; i++)
        {
            casasScripts[i] = casas[i].GetComponent<CasaScript>();
        }
    }

    /// <summary>
    /// Fills casillas by square number, then derives each colour's route by an offset. Shared-loop
    /// squares are numbered 1..68, so the routes wrap past 68.
    /// </summary>
    void RellenarCasillas()
    {
        casillasTemporal = GameObject.FindGameObjectsWithTag("Casilla");

        casillas = new GameObject[101];

        casillasAmarillo = new GameObject[73];
        casillasRojo = new GameObject[73];
        casillasAzul = new GameObject[73];
        casillasVerde = new GameObject[73];

        foreach (var casilla in casillasTemporal)
        {
            casillas[casilla.GetComponent<CasillaScript>().numero] = casilla;
        }

        // Yellow's exit is square 5: step i maps to i+4, with no wrap because 64+4 = 68. Steps
        // 65..72 continue into squares 69..76.
        for (int i = 1; i <= 64; i++)
        {
            casillasAmarillo[i] = casillas[i + 4];
        }

        for (int i = 65; i <= 72; i++)
        {
            casillasAmarillo[i] = casillas[i + 4];
        }

        // Blue's exit is square 22: step i maps to i+21 and wraps past 68. For example, step 50
        // gives 71, which wraps to 3, and step 64 lands on 17.
        for (int i = 1; i <= 64; i++)
        {
            int temporal = i + 21;

            if (temporal > 68)
            {
                temporal -= 68;
            }

            casillasAzul[i] = casillas[temporal];
        }

        // Blue's final stretch is squares 93..100.
        for (int i = 65; i <= 72; i++)
        {
            casillasAzul[i] = casillas[i + 28];
        }

        // Red's exit is square 39 and its step 64 lands on 34; its final stretch is squares
        // 77..84.
        for (int i = 1; i <= 64; i++)
        {
            int temporal = i + 38;

            if (temporal > 68)
            {
                temporal -= 68;
            }

            casillasRojo[i] = casillas[temporal];
        }

        for (int i = 65; i <= 72; i++)
        {
            casillasRojo[i] = casillas[i + 12];
        }

        // Green's exit is square 56 and its step 64 lands on 51; its final stretch is squares
        // 85..92.
        for (int i = 1; i <= 64; i++)
        {
            int temporal = i + 55;

            if (temporal > 68)
            {
                temporal -= 68;
            }

            casillasVerde[i] = casillas[temporal];
        }

        for (int i = 65; i <= 72; i++)
        {
            casillasVerde[i] = casillas[i + 20];
        }
    }

    /// <summary>
    /// Creates the four seat records, their dice and four tokens for each seat, using the saved
    /// player types and dice types.
    /// </summary>
    void RellenarJugadores()
    {
        jugadores = new Jugador[4];

        jugadores[0] = new Jugador();
        jugadores[1] = new Jugador();
        jugadores[2] = new Jugador();
        jugadores[3] = new Jugador();

		for (int i = 0; i < 4; i++)
		{
            // Type 2 leaves the seat out of play. Its tokens are still created but are hidden
            // further down.
            if (Global.GetTipoDeJugador(i) == 2)
            {
                jugadores[i].activado = false;
            }
            else
            {
				jugadores[i].activado = true;
            }

            // Type 1 is a CPU seat; any other type is human.
            if (Global.GetTipoDeJugador(i) == 1)
			{
				CPU[i] = true;
			} 
            else
			{
				CPU[i] = false;
			}

            jugadores[i].numero = i;

            jugadores[i].numeroDeSeisesSacados = 0;

            jugadores[i].fichas = new GameObject[4];

            jugadores[i].fichasEnCasa = 4;

            jugadores[i].fichasEnMeta = 0;

            AsignarDados(i);

			// In two-dice mode the house is initialised with both dice, otherwise with one.
			if (Global.GetDosDados())
	        {
		        AsignarDados2(i);
				casasScripts[i].InicializarCasa2(dados[i]);
	        }
            else
	        {
	        	casasScripts[i].InicializarCasa(dados[i]);
	        }

            jugadores[i].fichasScripts = new Ficha[4];

            for (int j = 0; j < 4; j++)
            {
                if (i == 0)
                {
                    // Seat 0 uses FichaRoja, 1 FichaVerde, 2 FichaAmarilla and 3 FichaAzul, each
                    // spawned at a random point near the seat's house.
                    jugadores[i].fichas[j] = (GameObject)Instantiate(Resources.Load("FichaRoja"), CrearPosicionDentroDeCasa(i), Quaternion.identity);
                } 
                else if (i == 1)
                {
                    jugadores[i].fichas[j] = (GameObject)Instantiate(Resources.Load("FichaVerde"), CrearPosicionDentroDeCasa(i), Quaternion.identity);
                }
                else if (i == 2)
                {
                    jugadores[i].fichas[j] = (GameObject)Instantiate(Resources.Load("FichaAmarilla"), CrearPosicionDentroDeCasa(i), Quaternion.identity);
                } 
                else if (i == 3)
                {
                    jugadores[i].fichas[j] = (GameObject)Instantiate(Resources.Load("FichaAzul"), CrearPosicionDentroDeCasa(i), Quaternion.identity);
                }
                jugadores[i].fichasScripts[j] = jugadores[i].fichas[j].GetComponent<Ficha>();

                jugadores[i].fichasScripts[j].Colorizar(colores[i]);

				// No square means the token starts at home.
				jugadores[i].fichasScripts[j].AsignarNumeroDeCasilla(null);

				jugadores[i].fichasScripts[j].SetJugador(i);

                // The original owner is kept apart from the current one, so GuardarPartida and
                // sacarFichaDeCasa can still credit the right seat after team play swaps records.
                jugadores[i].fichasScripts[j].SetJugadorOriginal(i);

                AsignarCasillaDeSalida(i, jugadores[i].fichasScripts[j]);

                // Builds the token*4 + seat layout that saving and loading depend on.
                fichasScripts[j*4 + i] = jugadores[i].fichasScripts[j];

                // Inactive seats keep invisible tokens, so every 16-token loop and the save layout
                // stay complete.
                if (jugadores[i].activado == false)
                {
                    jugadores[i].fichas[j].GetComponent<Renderer>().enabled = false;
                }
            }
		}
	}

	/// <summary>
	/// Counts a token into the seat's goal total. CargarPartidaState and SetDadoAlternatiu act once
	/// this total reaches 4.
	/// </summary>
	public void SumarFichaEnMeta(int _player)
	{
		jugadores[_player].fichasEnMeta++;
	}

    /// <summary>
    /// Spawns the seat's first die from the prefab that matches its dice type 0..7. Types 1 and 3
    /// use the seat's own colour, and the other types are shared by all seats. A type outside 0..7
    /// leaves dado null.
    /// </summary>
    private void AsignarDados(int jugador)
    {
        switch (jugador)
        {
            case 0:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosRojo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosRojo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
            case 1:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosVerde"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosVerde"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
            case 2:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosAmarillo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosAmarillo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
            case 3:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosAzul"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosAzul"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
        }

        // The resting point and owner are set whatever type was chosen.
        dados[jugador].casa = CrearPosicionDentroDeCasaParaDado(jugador);

        dados[jugador].jugador = jugador;
    }

    /// <summary>
    /// Same mapping as AsignarDados, for the second die in two-dice mode, placed at the same
    /// corner.
    /// </summary>
    private void AsignarDados2(int jugador)
    {
        switch (jugador)
        {
            case 0:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosRojo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosRojo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
            case 1:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosVerde"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosVerde"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
            case 2:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosAmarillo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosAmarillo"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
            case 3:
                {
					if (Global.GetTipoDeDado(jugador) == 0)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 1)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosAzul"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 2)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("NumerosBlanco"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 3)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosAzul"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 4)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 5)
					{
						dados[jugador].dado2 =
							(GameObject)Instantiate(Resources.Load("NumerosNegro"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 6)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosLove"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
					else if (Global.GetTipoDeDado(jugador) == 7)
					{
						dados[jugador].dado2 =
							(GameObject) Instantiate(Resources.Load("PuntosOca"),
								CrearPosicionDentroDeCasaParaDado(jugador), CrearRotacionAleatoria2d());
					}
				}
                break;
        }

        dados[jugador].casa = CrearPosicionDentroDeCasaParaDado(jugador);

        dados[jugador].jugador = jugador;
    }

    /// <summary>
    /// Returns a random spot within 2 units of the house centre in x and y. It is used for tokens
    /// at home and for tokens sent back there.
    /// </summary>
    public Vector3 CrearPosicionDentroDeCasa(int _jugador)
    {
        return casas[_jugador].transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0);
    }

    /// <summary>
    /// Returns a fixed die position for each seat's corner, all at z = -9. The signs of x (14) and
    /// y (11) follow the corner: seat 0 gets (-14, 11) and seat 2 gets (14, -11). Any other seat
    /// gets the origin.
    /// </summary>
    public Vector3 CrearPosicionDentroDeCasaParaDado(int _jugador)
    {
        int x = 14;
        int y = 11;
        int z = -9;

        switch (_jugador)
        {
            case 0:
                {
                    return new Vector3(-x, y, z);
                }
            case 1:
                {
                    return new Vector3(-x, -y, z);
                }
            case 2:
                {
                    return new Vector3(x, -y, z);
                }
            case 3:
                {
                    return new Vector3(x, y, z);
                }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Random spin about z only, so the die lies flat on the board.
    /// </summary>
    private Quaternion CrearRotacionAleatoria2d()
    {
        Vector3 rotationTemp = new Vector3(0, 0, Random.value * 360);
        return Quaternion.Euler(rotationTemp);
    }

    /// <summary>
    /// Points both the seat record and the token at step 1 of the seat's colour route.
    /// </summary>
    private void AsignarCasillaDeSalida(int jugador, Ficha _ficha)
    {
        switch (jugador)
        {
            case 0:
                jugadores[0].casillaDeSalida = casillasRojo[1].GetComponent<CasillaScript>();
                _ficha.AsignarNumeroDeCasillaDeSalida(casillasRojo[1].GetComponent<CasillaScript>());
                break;
            case 1:
                jugadores[1].casillaDeSalida = casillasVerde[1].GetComponent<CasillaScript>();
                _ficha.AsignarNumeroDeCasillaDeSalida(casillasVerde[1].GetComponent<CasillaScript>());
                break;
            case 2:
                jugadores[2].casillaDeSalida = casillasAmarillo[1].GetComponent<CasillaScript>();
                _ficha.AsignarNumeroDeCasillaDeSalida(casillasAmarillo[1].GetComponent<CasillaScript>());
                break;
            case 3:
                jugadores[3].casillaDeSalida = casillasAzul[1].GetComponent<CasillaScript>();
                _ficha.AsignarNumeroDeCasillaDeSalida(casillasAzul[1].GetComponent<CasillaScript>());
                break;
        }
    }



    /// <summary>
    /// Moves the first home token (one with no square) of the current seat to its start square. It
    /// lowers the home count of the token's original owner.
    /// </summary>
    private void sacarFichaDeCasa()
    {
        foreach (var ficha in jugadores[TurnoJugador].fichasScripts)
        {
            if (ficha.DevuelveCasilla() == null)
            {
                jugadores[ficha.GetJugadorOriginal()].fichasEnCasa -= 1;
                ficha.NewMoverACasilla(jugadores[TurnoJugador].casillaDeSalida, 1);
                break;
            }
        }
    }

    /// <summary>
    /// Raises the home count when a token returns home.
    /// </summary>
    public void SumarFichasEnCasa(int jugador)
    {
        jugadores[jugador].fichasEnCasa++;
    }

    /// <summary>
    /// iTween oncomplete callback for the dice flip; it releases SiguienteTurnoState.
    /// </summary>
    private void EsperandoRotacion()
    {
        waitingForTween = false;
    }

    /// <summary>
    /// After each move or roll, decides whether the same seat plays again or the turn passes, then
    /// sets state to SiguienteTurno. It does not start a coroutine; callers call NextState
    /// afterwards.
    /// </summary>
    private void SiguienteTurno()
    {
        if (Global.GetDosDados())
        {
        }
        else
        {
            if (ultimoDado.dado != null)
            {
                // One die: fades out the last rolled die and disables its collider so it receives
                // no clicks.
                ultimoDado.dado.transform.GetChild(0).gameObject.FadeTo(0, 1f, 0);
                ultimoDado.dado.GetComponent<Collider>().enabled = false;
            }
        }

        // Applies partner swaps requested through CambioConCompanyero, once per request.
        if (Global.GetJuegoPorEquipos())
        {
            for (int i = 0; i < 4; i++)
            {
                if (jugadorParaCambiarPorCompanyero[i] != 0)
                {
                    jugadorParaCambiarPorCompanyero[i] = 0;
                    JugarConLasFichasDelCompanero(i);
                }
            }
        }

        // With one die and a bonus pending, the turn stays put. SiguienteTurnoState sees the bonus
        // and goes to CalcularPosiciones.
        if (dadoAlternatiu != 0 && !Global.GetDosDados())
        {
            state = State.SiguienteTurno;
        }
        else if (Global.GetDosDados())
        {
            // Two dice: the bonus takes over a die slot. A value not yet played is parked in
            // intercanviDauAlternatiu and comes back after the bonus move.
            if (dadoAlternatiu != 0)
            {
                int numA = jugadores[TurnoJugador].ultimoNumeroSacado;
                int numB = jugadores[TurnoJugador].ultimoNumeroSacado2;

                // Example: die A still shows 3 and a capture grants 20. A becomes 20 and the 3 is
                // parked. After the 20 is played, RecibirMovimientoExternoDosDados puts the 3 back
                // into A.
                if (numA != 0)
                {
                    intercanviDauAlternatiu = numA;
                    numA = dadoAlternatiu;

                    jugadores[TurnoJugador].ultimoNumeroSacado = dadoAlternatiu;
                }
                else if (numB != 0)
                {
                    intercanviDauAlternatiu = numB;
                    numB = dadoAlternatiu;
                    jugadores[TurnoJugador].ultimoNumeroSacado2 = dadoAlternatiu;
                }
                else if (numA == 0 && numB == 0)
                {
                    numA = dadoAlternatiu;

                    jugadores[TurnoJugador].ultimoNumeroSacado = dadoAlternatiu;
                }

                dadoAlternatiu = 0;
            }

            // Doubles with both values spent, no bonus pending and no token at home: both dice are
            // flipped, once per roll, so the seat also plays the opposite faces.
            if (jugadores[TurnoJugador].ultimoNumeroSacado == 0 && jugadores[TurnoJugador].ultimoNumeroSacado2 == 0 &&
                dadosDobles == true && dadoAlternatiu == 0 && jugadores[TurnoJugador].fichasEnCasa == 0 && !chivato)
            {
                listaNegra = new List<Ficha>();
                chivato = true;
                waitingForTween = true;

                // Turns both dice 180° about world X over one second; EsperandoRotacion is called
                // on this object when done.
                var hash = iTween.Hash("amount", new Vector3(180f, 0f, 0f), "space",
                    Space.World, "time", 1f, "delay", 0, "oncomplete", "EsperandoRotacion",
                    "oncompletetarget", gameObject);

                iTween.RotateAdd(ultimoDado.dado, hash);

                iTween.RotateAdd(ultimoDado.dado2, hash);

                ultimoDado.dado.transform.GetChild(0).gameObject.FadeTo(1, .5f, 0);
                ultimoDado.dado2.transform.GetChild(0).gameObject.FadeTo(1, .5f, 0);

                // The opposite face is 7 minus the face shown, so a double 2 gives two 5s to play.
                jugadores[TurnoJugador].ultimoNumeroSacado = DadoAlReves(lastNumbersA);
                jugadores[TurnoJugador].ultimoNumeroSacado2 = DadoAlReves(lastNumbersB);
            }

            // A die whose value is 0 is spent, so it is faded and its collider is disabled.
            if (jugadores[TurnoJugador].ultimoNumeroSacado == 0)
            {
                ultimoDado.dado.transform.GetChild(0).gameObject.FadeTo(0, 1f, 0);
                ultimoDado.dado.GetComponent<Collider>().enabled = false;


            }

            if (jugadores[TurnoJugador].ultimoNumeroSacado2 == 0)
            {
                ultimoDado.dado2.transform.GetChild(0).gameObject.FadeTo(0, 1f, 0);
                ultimoDado.dado2.GetComponent<Collider>().enabled = false;
            }

            // Both dice spent: without doubles the turn passes. With doubles the same seat rolls
            // again, notice 0 is shown and the doubles count rises.
            if (jugadores[TurnoJugador].ultimoNumeroSacado == 0 && jugadores[TurnoJugador].ultimoNumeroSacado2 == 0)
            {
                if (!dadosDobles)
                {
                    jugadores[TurnoJugador].numeroDeSeisesSacados = 0;
                    jugadores[TurnoJugador].ultimaFichaMovida = null;
                    intercanviDauAlternatiu = 0;
                    // Advances to the next active seat, wrapping 3 to 0. This needs at least one
                    // active seat.
                    do
                    {
                        TurnoJugador++;
                        if (TurnoJugador >= 4)
                        {
                            TurnoJugador = 0;
                        }
                    } while (jugadores[TurnoJugador].activado == false);

                    // Clears every seat's dice so that the new seat starts fresh.
                    for (int i = 0; i < 4; i++)
                    {
                        jugadores[i].ultimoNumeroSacado = 0;
                        jugadores[i].ultimoNumeroSacado2 = 0;
                    }

                    // Saving happens only when the turn passes, so a resumed game starts at the
                    // beginning of a seat's turn.
                    GuardarPartida();
                }
                else
                {
                    // The doubles flag is consumed here, so the next roll must earn it again.
                    dadosDobles = false;
                    MostrarAvisos(TurnoJugador, 0);

                    jugadores[TurnoJugador].numeroDeSeisesSacados += 1;
                }

                state = State.SiguienteTurno;
                rodaoret.CambiarDeJugador(TurnoJugador);
            }
            else
            {
                state = State.SiguienteTurno;
                rodaoret.CambiarDeJugador(TurnoJugador);
            }
        }
        else
        {
            // One die: anything but a 6 passes the turn. A 6 lets the seat roll again and counts
            // toward the three-sixes penalty.
            if (jugadores[TurnoJugador].ultimoNumeroSacado != 6)
            {
                jugadores[TurnoJugador].numeroDeSeisesSacados = 0;
                jugadores[TurnoJugador].ultimaFichaMovida = null;
                do
                {
                    TurnoJugador++;
                    if (TurnoJugador >= 4)
                    {
                        TurnoJugador = 0;
                    }
                } while (jugadores[TurnoJugador].activado == false);
                
                GuardarPartida();
            }
            else
            {
                MostrarAvisos(TurnoJugador, 0);

                jugadores[TurnoJugador].numeroDeSeisesSacados += 1;
            }

            state = State.SiguienteTurno;
            rodaoret.CambiarDeJugador(TurnoJugador);
        }
    }

    /// <summary>
    /// Sends notice idAviso about seat color to every active human seat; CPU seats and inactive
    /// seats get nothing.
    /// </summary>
    public void MostrarAvisos(int color, int idAviso)
    {
        for (int i = 0; i < 4; i++)
        {
            if(jugadores[i].activado)
            {
                if (!CPU[i])
                {
                    _avisosScript.MostrarAviso(i, idAviso, color);
                }
            }
        }
    }

    /// <summary>
    /// Single-die targets: takes the die value, or a pending bonus instead (which is consumed), and
    /// asks each token of the seat to compute its target.
    /// </summary>
    private void ComprobarDestinosCasillas()
    {
        int numero = jugadores[TurnoJugador].ultimoNumeroSacado;

        if (dadoAlternatiu != 0)
        {
            numero = dadoAlternatiu;
            dadoAlternatiu = 0;
        }

        // A 6 with no tokens at home moves 7, or 12 when Global.GetSieteVale12() is set.
        if (numero == 6 && jugadores[TurnoJugador].fichasEnCasa == 0)
        {
            if (!Global.GetSieteVale12())
            {
                numero = 7;
            }
            else
            {
                numero = 12;
            }
        }
       
        
        foreach (var ficha in jugadores[TurnoJugador].fichasScripts)
        {
            ficha.CalcularPosicionDeDestino(numero);
        }
    }

    /// <summary>
    /// Two-dice targets: each token gets die 1, die 2 and their sum as options.
    /// </summary>
    private void ComprobarDestinosCasillasDosDados()
    {
        int num1 = jugadores[TurnoJugador].ultimoNumeroSacado;
        int num2 = jugadores[TurnoJugador].ultimoNumeroSacado2;
        int newSum = 0;

        // The sum is offered only while both dice remain. With one die spent it is 0, so 0 and 4
        // give the options 0, 4 and 0.
        if (num1 != 0 && num2 != 0)
        {
            newSum = num1 + num2;
        }

        foreach (var ficha in jugadores[TurnoJugador].fichasScripts)
        {
            ficha.CalcularPosicionDeDestinoDosDados(num1, num2, newSum);
        }
    }

    /// <summary>
    /// Collects the tokens that have a move and applies the TengoPuente rules. Then it either lets
    /// a human choose (activarFichasParaMover) or picks a move for a CPU seat.
    /// </summary>
    private void ActivarFichas()
    {
        List<Ficha> fichasParaActivar = new List<Ficha>();
        List<Ficha> fichasPosibles = new List<Ficha>();
        List<int> tempNumeros = new List<int>();

        foreach (var ficha in jugadores[TurnoJugador].fichasScripts)
        {
            if (ficha.TieneMovimiento())
            {
                fichasParaActivar.Add(ficha);
            }
        }

        // Tokens barred by the previous pass are dropped, and the list is then emptied, so a bar
        // lasts for one pass only.
        if (listaNegra.Count > 0)
        {
            foreach (Ficha _ficha in listaNegra)
            {
                fichasParaActivar.Remove(_ficha);
            }
        }

        listaNegra.Clear();

        if (!Global.GetDosDados())
        {
            // One die showing 6: movable tokens standing on a square whose TengoPuente() is true
            // become candidates.
            if (jugadores[TurnoJugador].ultimoNumeroSacado == 6)
            {
                foreach (var ficha in fichasParaActivar)
                {
                    if (ficha.DevuelveCasilla().TengoPuente())
                    {
                        fichasPosibles.Add(ficha);
                    }
                }
            }
        } 
        else if (dadosDobles == true && jugadores[TurnoJugador].ultimoNumeroSacado == jugadores[TurnoJugador].ultimoNumeroSacado2)
        {
            // Two dice showing a double: tokens on TengoPuente squares become candidates as well.
            foreach (var ficha in fichasParaActivar) //metemos dentro las posibles
            {
                if (ficha.DevuelveCasilla().TengoPuente())
                {
                    fichasPosibles.Add(ficha);
                }
            }

            // For each square shared by two candidates, the first one found is barred. With A and
            // B both on square 30, A goes to listaNegra and B stays. A is also kept out of the
            // next pass.
            foreach (Ficha fichaPosible in fichasPosibles) //espiamos
            {
                foreach (var otraFicha in fichasPosibles)
                {
                    if (fichaPosible != otraFicha && fichaPosible.DevuelveCasilla().numero == otraFicha.DevuelveCasilla().numero && tempNumeros.Contains(fichaPosible.DevuelveCasilla().numero) == false)
                    {
                        listaNegra.Add(fichaPosible);
                        tempNumeros.Add(fichaPosible.DevuelveCasilla().numero);

                        break;
                    }
                }
            }
            
            for (int i = 0; i < listaNegra.Count; i++)
            {
                fichasPosibles.Remove(listaNegra[i]);
            }
        }

        // When such candidates exist, they replace the full list and notice 4 is shown.
        if (fichasPosibles.Count > 0)
        {
            fichasParaActivar = fichasPosibles; // Pos sacando un seis si caes sobre un puente multicolor

            this.MostrarAvisos(TurnoJugador, 4); // PUENTE MULTICOLOR
        }

        if (Global.GetDosDados()) // Si es super parchis 

        {
            // No legal move with two dice: both values are dropped, and any parked value is
            // restored into die A.
            if (fichasParaActivar.Count == 0) // Si no hay fichas para mover
            {
                MostrarAvisos(TurnoJugador, 3); // NO IMPGUEDO MOURE
                jugadores[TurnoJugador].ultimoNumeroSacado = 0; //Pongo los numeros a cero, reseteo turno
                jugadores[TurnoJugador].ultimoNumeroSacado2 = 0;

                if (intercanviDauAlternatiu != 0)
                {
                    jugadores[TurnoJugador].ultimoNumeroSacado = intercanviDauAlternatiu;

                    intercanviDauAlternatiu = 0;
                }
            }
        }
        else
        {
            if (fichasParaActivar.Count == 0)
            {
                MostrarAvisos(TurnoJugador, 3); //NO T'ESPERO FRARE
            }
        }

        // Humans choose by clicking one of the activated tokens.
        if (!CPU[TurnoJugador])
        {
            foreach (var ficha in fichasParaActivar) 
            {
                ficha.activarFichasParaMover();
            }
        }
        else
        {
            // CPU with two dice: for each token, it tries die 1, then die 2, then the sum, where
            // HayEnemigoEnDestino* is true and HaySeguroEnDestino* is false. The first hit is
            // played.
            if (Global.GetDosDados())
            {
                bool todoCorrecto = false;
            
                foreach (var ficha in fichasParaActivar)
                {
                    if (ficha.HayEnemigoEnDestino() && !ficha.HaySeguroEnDestino())
                    {
                        ficha.seleccionarMovimiento(1);
                        ficha.MoverACasillaDeDestinoDosDados();
                        todoCorrecto = true;
                        break;
                    }
                    if (ficha.HayEnemigoEnDestino2() && !ficha.HaySeguroEnDestino2())
                    {
                        ficha.seleccionarMovimiento(2);
                        ficha.MoverACasillaDeDestinoDosDados();
                        todoCorrecto = true;
                        break;
                    }
                    if (ficha.HayEnemigoEnDestino3() && !ficha.HaySeguroEnDestino3())
                    {
                        ficha.seleccionarMovimiento(3);
                        ficha.MoverACasillaDeDestinoDosDados();
                        todoCorrecto = true;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                if (!todoCorrecto)
                {
                    // Second choice: a HaySeguroEnDestino* target, or a token past step 63 whose
                    // step plus the die stays below 73. Step 66 with a 6 reaches 72 and qualifies;
                    // step 68 with a 5 would reach 73 and does not.
                    foreach (var ficha in fichasParaActivar)
                    {
                        if (ficha.HaySeguroEnDestino() || (ficha.GetPosicionRelativa() > 63 && ficha.GetPosicionRelativa() + jugadores[TurnoJugador].ultimoNumeroSacado < 73 && jugadores[TurnoJugador].ultimoNumeroSacado > 0))
                        {
                            ficha.seleccionarMovimiento(1);
                            ficha.MoverACasillaDeDestinoDosDados();
                            todoCorrecto = true;
                            break;
                        }
                        if (ficha.HaySeguroEnDestino2() || (ficha.GetPosicionRelativa() > 63 && ficha.GetPosicionRelativa() + jugadores[TurnoJugador].ultimoNumeroSacado2 < 73 && jugadores[TurnoJugador].ultimoNumeroSacado2 > 0))
                        {
                            if (!todoCorrecto)
                            {
                                ficha.seleccionarMovimiento(2);
                                ficha.MoverACasillaDeDestinoDosDados();
                                todoCorrecto = true;
                                break;
                            }
                        }
                        if (ficha.HaySeguroEnDestino3() || (ficha.GetPosicionRelativa() > 63 && ficha.GetPosicionRelativa() + jugadores[TurnoJugador].ultimoNumeroSacado2 + jugadores[TurnoJugador].ultimoNumeroSacado < 73 && jugadores[TurnoJugador].ultimoNumeroSacado2 > 0 && jugadores[TurnoJugador].ultimoNumeroSacado > 0))
                        {
                            if (!todoCorrecto)
                            {
                                ficha.seleccionarMovimiento(3);
                                ficha.MoverACasillaDeDestinoDosDados();
                                todoCorrecto = true;
                                break;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                // Third choice: the first token not standing where EstoyEnSeguro() is true, moved
                // without selecting an option first.
                if (!todoCorrecto)
                {
                    foreach (var ficha in fichasParaActivar)
                    {
                        if (!ficha.EstoyEnSeguro())
                        {
                            ficha.MoverACasillaDeDestinoDosDados();
                            todoCorrecto = true;
                            break;
                        }
                    }
                }


                // Last resort: a random candidate. Nothing moves when the list is empty.
                if (!todoCorrecto && fichasParaActivar.Count > 0)
                {
                    fichasParaActivar[Random.Range(0, fichasParaActivar.Count)].MoverACasillaDeDestinoDosDados();
                }
            }
            else
            {
                // CPU with one die, in the same order: an enemy on a non-safe target, then a safe
                // target or any token past step 63, then a token not EstoyEnSeguro, then a random
                // token.
                bool todoCorrecto = false; // es per veure si no s'ha movi i ens esta consumint coroutines de mes

                foreach (var ficha in fichasParaActivar)
                {
                    if (ficha.HayEnemigoEnDestino() && !ficha.HaySeguroEnDestino())
                    {
                        ficha.MoverACasillaDeDestino();
                        todoCorrecto = true;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                if (!todoCorrecto)
                {
                    foreach (var ficha in fichasParaActivar)
                    {
                        if (ficha.HaySeguroEnDestino() || ficha.GetPosicionRelativa() > 63)
                        {
                            ficha.MoverACasillaDeDestino();
                            todoCorrecto = true;
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                if (!todoCorrecto)
                {
                    foreach (var ficha in fichasParaActivar)
                    {
                        if (!ficha.EstoyEnSeguro())
                        {
                            ficha.MoverACasillaDeDestino();
                            todoCorrecto = true;
                            break;
                        }
                    }
                }

                if (!todoCorrecto && fichasParaActivar.Count > 0)
                {
                    fichasParaActivar[Random.Range(0, fichasParaActivar.Count)].MoverACasillaDeDestino();
                }
            }
        }
    }

    /// <summary>
    /// Entry state. A new game runs the starting spin to choose the first seat, and a saved game
    /// restores token positions and the turn. Both paths wait for every token to settle before the
    /// first roll.
    /// </summary>
    IEnumerator CargarPartidaState()
    {
        audioManager.PlaySoundEffect(e_SoundEffects.gritoARodao);

        var partidaGuardada = false;

        if (EasySave.fileExists("PartidaGuardada"))
        {
            partidaGuardada = EasySave.loadBool("PartidaGuardada");
        }


        // New game: only active seats take part in the spin, and the coroutine waits until Empezar
        // raises EsperarRodaoret.
        if (!partidaGuardada)
        {
            List<int> jugadoresActivos = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                if (jugadores[i].activado)
                {
                    jugadoresActivos.Add(i);
                }
            }

            rodaoret.EmpezarRodaoret(jugadoresActivos.ToArray());


            while (!EsperarRodaoret)
            {
                yield return 0;
            }   
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
        }

        // Optional rule: each active seat starts with one token on its exit square, using a
        // different token index per seat. Squares 5, 22, 39 and 56 belong to seats 2, 3, 0 and 1.
        if (!partidaGuardada && Global.GetPrimeraFichaFuera())
        {
            if (jugadores[2].activado)
            {
                MoverCasillaGuardada(5, 2, 0);
                yield return new WaitForSeconds(0.2f);

            }

            if (jugadores[3].activado)
            {
                MoverCasillaGuardada(22, 3, 3);
                yield return new WaitForSeconds(0.2f);

            }

            if (jugadores[0].activado)
            {
                MoverCasillaGuardada(39, 0, 2);
                yield return new WaitForSeconds(0.2f);

            }

            if (jugadores[1].activado)
            {
                MoverCasillaGuardada(56, 1, 1);
                yield return new WaitForSeconds(0.2f);
            }
        }
        else if (partidaGuardada)
        {
            if (EasySave.fileExists("PosicionesCasillas"))
            {
                int[] posicionesFichas = EasySave.loadIntArray("PosicionesCasillas");
                int[] NumeroJugador = EasySave.loadIntArray("NumeroJugador");

                int temp = 0;
                int indiceFicha = 0;

                // Walks the 16 saved slots in fichasScripts order. indiceFicha advances every
                // four slots, so it is i/4 (slot 9 → token 2), while the owner comes from
                // NumeroJugador. A stored 0 means the token was at home, so it is left there.
                for (int i = 0; i < 16; i++)
                {
                    if (temp >= 4)
                    {
                        indiceFicha++;
                        temp = 0;
                    }

                    if (posicionesFichas[i] != 0)
                    {
                        MoverCasillaGuardada(posicionesFichas[i], NumeroJugador[i], indiceFicha);
                        yield return new WaitForSeconds(0.3f);
                    }

                    temp++;
                }

                // The turn is restored after the positions, and the spinner is pointed at that
                // seat.
                TurnoJugador = EasySave.loadInt("TurnoJugador");

                rodaoret.CambiarDeJugador(TurnoJugador);

                // Seats already holding four tokens at the end either take over their partner's
                // tokens (team play) or leave the rotation.
                for (int i = 0; i < 4; i++)
                {
                    if (jugadores[i].fichasEnMeta >= 4)
                    {
                        if (Global.GetJuegoPorEquipos())
                        {
                            JugarConLasFichasDelCompanero(i);
                        }
                        else
                        {
                            jugadores[i].activado = false;
                        }
                    }
                }
            }
        }

        // MoverCasillaGuardada animates the tokens, so play starts only when all 16 tokens report
        // their move done.
        while (!ComprobarSiLasFichasEstanListas())
        {
            yield return 0;
        }

        _avisosScript.Activar();

        ContarJugadors();

        state = State.TirarDado;
        NextState();
    }

    /// <summary>
    /// Puts a CPU label at each CPU seat's corner, turned 0, 90, 180 or 270 degrees to match that
    /// seat.
    /// </summary>
    private void MostrarCartelesCPU()
    {
        if (CPU[0])
        {
            Instantiate(Resources.Load("CPULabel"), new Vector3(-13.34f, 10f, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
        }

        if (CPU[1])
        {
            Instantiate(Resources.Load("CPULabel"), new Vector3(-13.34f, -10f, 0), Quaternion.Euler(new Vector3(0, 0, 90)));
        }

        if (CPU[2])
        {
            Instantiate(Resources.Load("CPULabel"), new Vector3(13.34f, -10f, 0), Quaternion.Euler(new Vector3(0, 0, 180)));
        }

        if (CPU[3])
        {
            Instantiate(Resources.Load("CPULabel"), new Vector3(13.34f, 10f, 0), Quaternion.Euler(new Vector3(0, 0, 270)));
        }
    }

    /// <summary>
    /// Writes every token's absolute square number (0 when at home) and original owner in
    /// fichasScripts order. It also writes the turn and the saved-game flag that CargarPartidaState
    /// checks.
    /// </summary>
    void GuardarPartida()
    {
        int[] tempArray = new int[16];
        int[] tempArray2 = new int[16];

        for (int i = 0; i < fichasScripts.Length; i++)
        {

            if (fichasScripts[i].DevuelveCasilla() != null)
            {
                tempArray[i] = fichasScripts[i].DevuelveCasilla().numero;
            }
            else
            {
                tempArray[i] = 0;
            }

            tempArray2[i] = fichasScripts[i].GetJugadorOriginal();
        }

        EasySave.save(tempArray, "PosicionesCasillas");
        EasySave.save(tempArray2, "NumeroJugador");
        EasySave.saveBool(true, "PartidaGuardada");
        EasySave.saveInt(TurnoJugador, "TurnoJugador");
    }

    /// <summary>
    /// True only when all 16 tokens, hidden ones included, report their move finished. The state
    /// coroutines poll it every frame.
    /// </summary>
    private bool ComprobarSiLasFichasEstanListas()
    {
        int fichasListas = 0;

        for (int i = 0; i < 4; i++)
        {
            foreach (var ficha in jugadores[i].fichasScripts)
            {
                if (ficha.GetMovimientoHecho())
                {
                    fichasListas++;
                }

            }
        }

        if (fichasListas == 16)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Places a seat's token from an absolute square number, first translating it into that seat's
    /// route step.
    /// </summary>
    void MoverCasillaGuardada(int _casilla, int _jugador, int _ficha)
    {
        jugadores[_jugador].fichasEnCasa -= 1;
        jugadores[_jugador].fichas[_ficha].GetComponent<Ficha>().MoverCasillaAPosicionGuardada(TraductorDeCasillas(_jugador, _casilla), _jugador);
        jugadores[_jugador].ultimoNumeroSacado = 0;
    }

    /// <summary>
    /// Waits delay whole seconds, then runs SiguienteTurno.
    /// </summary>
    IEnumerator SiguienteTurnoConDelay(int delay)
    {
        yield return new WaitForSeconds(delay);
        SiguienteTurno();
    }

    /// <summary>
    /// Handles a turn change: waits for the flip animation, reports team or single wins, picks the
    /// next state, and holds while a dialog is open.
    /// </summary>
    IEnumerator SiguienteTurnoState()
    {
        while (waitingForTween)
        {
            yield return 0;
        }

        // Team win: the saved-game flag is cleared so the finished match is not resumed, and the
        // result is shown on the canvas alert.
        if (aGanadoUnEquipo != -1 && Global.GetJuegoPorEquipos())
        {

			audioManager.PlaySoundEffect(e_SoundEffects.aplausos2, 0.6f);

            string lang = Global.GetIdioma();
            string cuerpo = string.Empty;

            if (lang == "es")
            {
                cuerpo = "Pulsa 'Ok' para volver al menu principal";
            }
            else if (lang == "ca")
            {
                cuerpo = "Polsa 'Ok' per a tornar al menu principal";
            }
            else
            {
                cuerpo = "Press 'Ok' to go back to title";
            }

            string title = "El equipo Amarillo-Rojo gana";

            if (aGanadoUnEquipo == 0)
            {
                if (lang == "es")
                {
                    title = "Gana el equipo Amarillo-Rojo!";
                }
                else if (lang == "ca")
                {
                    title = "Guanya l'equip Groc-Roig!";
                }
                else
                {
                    title = "Yellow-Red team wins!";
                }
            }
            else if (aGanadoUnEquipo == 1)
            {
                if (lang == "es")
                {
                    title = "Gana el equipo Verde-Azul!";
                }
                else if (lang == "ca")
                {
                    title = "Guanya l'equip Verd-Blau!";
                }
                else
                {
                    title = "Green-Blue team wins!";
                }
            }


            EasySave.saveBool(false, "PartidaGuardada");

            estadoAlerts = EstadoAlerts.EsperandoFinalizado;

            ShowCanvasAlert(title, cuerpo);

            waitingForAlert = true;

            // The coroutine stays here while aGanadoUnEquipo is set, so play does not go on after
            // a team win.
            while (aGanadoUnEquipo != -1)
            {
                yield return 0;
            }
        }

        // Single winner outside team play: the seat leaves play. The match ends when no human seat
        // or fewer than two seats remain.
        if (aGanadoUnJugador != -1 && !Global.GetJuegoPorEquipos())
        {

			audioManager.PlaySoundEffect(e_SoundEffects.aplausos2, 0.6f);

            bool finish = false;

            numeroDeJugadores -= 1;

            if (!CPU[aGanadoUnJugador])
            {
                numeroDeJugadoresHumanos -= 1;
            }

            // Example: two humans and one CPU. One human finishes, leaving one human among two
            // seats, so play may go on. When the other human finishes, the human count reaches 0
            // and the match ends.
            if (numeroDeJugadoresHumanos <= 0)
            {
                finish = true;
            }

            if (numeroDeJugadores < 2)
            {
                finish = true;
            }

            if (finish)
            {
                    string lang = Global.GetIdioma();
                    string title = string.Empty;
                    string cuerpo = string.Empty;

                    if (lang == "es")
                    {
                        title = "Buena partida!";
                    }
                    else if (lang == "ca")
                    {
                        title = "Bona partida!";
                    }
                    else
                    {
                        title = "Good game!";
                    }

                    if (lang == "es")
                    {
                        cuerpo = "Pulsa 'Ok' para volver al menu principal";
                    }
                    else if (lang == "ca")
                    {
                        cuerpo = "Polsa 'Ok' per a tornar al menu principal";
                    }
                    else
                    {
                        cuerpo = "Press 'Ok' to go back to title";
                    }
                    
                EasySave.saveBool(false, "PartidaGuardada");

                estadoAlerts = EstadoAlerts.EsperandoFinalizado;

                ShowCanvasAlert(title, cuerpo);

                waitingForAlert = true;
            }
            else
            {
                string lang = Global.GetIdioma();
                string title = string.Empty;
                string cuerpo = string.Empty;
                string yesButton = "Si";

                if (lang == "es")
                {
                    title = "Un jugador ha terminado";
                }
                else if (lang == "ca")
                {
                    title = "Un jugador te totes les fitxes dins.";
                }
                else
                {
                    title = "All-in";
                }

                if (lang == "es")
                {
                    cuerpo = "Deseas continuar con la partida?";
                }
                else if (lang == "ca")
                {
                    cuerpo = "Vols continuar la partida?";
                }
                else
                {
                    cuerpo = "Continue?";
                    yesButton = "Yes";
                }

                // Otherwise the player is asked whether to continue; a "No" returns to the title
                // through alertButtonClicked.
                estadoAlerts = EstadoAlerts.EsperandoContinuar;

                EtceteraAndroid.showAlert(title, cuerpo, yesButton, "No");

                waitingForAlert = true;

            }

            // The winner leaves the rotation, because SiguienteTurno skips inactive seats.
            jugadores[aGanadoUnJugador].activado = false;
            aGanadoUnJugador = -1;

            while (aGanadoUnJugador != -1)
            {
                yield return 0;
            }
        }

        // Two dice with a value left, or one die with a bonus pending, go straight to choosing a
        // move; otherwise the seat rolls.
        if (Global.GetDosDados())
        {
            if (jugadores[TurnoJugador].ultimoNumeroSacado != 0 || jugadores[TurnoJugador].ultimoNumeroSacado2 != 0)
            {
                state = State.CalcularPosiciones;
            }
            else
            {
                state = State.TirarDado;
            }
        }
        else if (dadoAlternatiu != 0)
        {
            state = State.CalcularPosiciones;
        }
        else
        {
            state = State.TirarDado;
        }

        // Holds the transition while a dialog is open.
        while (waitingForAlert)
        {
            yield return 0;
        }

        NextState();

        yield return 0;
    }

    
    /// <summary>
    /// Starts the roll. CPU seats, auto-roll and online seats trigger the house directly, while a
    /// human seat gets a house ready to be tapped. The coroutine then polls until a roll report
    /// changes state.
    /// </summary>
    IEnumerator TirarDadoState()
    {
        if (CPU[TurnoJugador] || autoTirar || jugadores[TurnoJugador].onlinePlayer)
        {
            casas[TurnoJugador].GetComponent<CasaScript>().OnMouseDownExterno(ultimoDado);
        }
        else
        {
            casas[TurnoJugador].GetComponent<CasaScript>().PrepararParaTirar();
        }

        // EsperarAQueVuelvaElDado changes state when the roll arrives, which ends this loop.
        while (state == State.TirarDado)
        {
            yield return 0;
        }

        NextState();
    }

    /// <summary>
    /// Handles a 5: it takes a token out of home when DevolverFichasQueAlbergoParaCasillaDeSalida
    /// allows it. It voids the roll when all four tokens are home and nothing else is possible.
    /// </summary>
    IEnumerator ComprobarCincoState()
    {
        // True when the one-die roll is used up here, either by leaving home or by having nothing
        // to move.
        bool procesoFinalizado = false;

        // comprobar si saco 5
        if (jugadores[TurnoJugador].ultimoNumeroSacado == 5 && !Global.GetDosDados() && jugadores[TurnoJugador].casillaDeSalida.DevolverFichasQueAlbergoParaCasillaDeSalida(TurnoJugador, jugadores[TurnoJugador].fichasEnCasa))
        {
            // sacar ficha de casa
            procesoFinalizado = true;
            MostrarAvisos(TurnoJugador, 6); // Avisos saque ficha casa, no hay nadie de mi color en casilla inicio
            sacarFichaDeCasa();
        }

        if(Global.GetDosDados()) // Si estas jugando una partida de super parch1s
        {
            if (jugadores[TurnoJugador].ultimoNumeroSacado == 5 && jugadores[TurnoJugador].casillaDeSalida.DevolverFichasQueAlbergoParaCasillaDeSalida(TurnoJugador, jugadores[TurnoJugador].fichasEnCasa)) //Si te sale 5 y dentro de la casilla no hay nada
            {
                // sacar ficha de casa
                sacarFichaDeCasa();
                jugadores[TurnoJugador].ultimoNumeroSacado = 0; // Ponemos el numero a 0, sin movimientos disponibles

                // Waits for the first token to land, so the check for the second die sees the
                // start square as it now is.
                while (!ComprobarSiLasFichasEstanListas()) // Esperar hasta que las fichas finalizen su movimiento
				{
					yield return 0;
                }
            }

            if (jugadores[TurnoJugador].ultimoNumeroSacado2 == 5 && jugadores[TurnoJugador].casillaDeSalida.DevolverFichasQueAlbergoParaCasillaDeSalida(TurnoJugador, jugadores[TurnoJugador].fichasEnCasa)) //Si te sale 5 y dentro de la casilla no hay nada
            {
                // sacar ficha de casa
                sacarFichaDeCasa();
                jugadores[TurnoJugador].ultimoNumeroSacado2 = 0;

            }
            //No tenemos en cuenta la circunstáncia de el 5-0.

            if (jugadores[TurnoJugador].ultimoNumeroSacado == 0 || jugadores[TurnoJugador].ultimoNumeroSacado2 == 0)
            {
                MostrarAvisos(TurnoJugador, 6); 
            }

        }

        // All four tokens are at home and none came out, so the roll cannot be used.
        if (!procesoFinalizado && jugadores[TurnoJugador].fichasEnCasa == 4)
        {
            if (Global.GetDosDados())
            {
                jugadores[TurnoJugador].ultimoNumeroSacado = 0; // Ponemos el numero a 0, sin movimientos disponibles
                jugadores[TurnoJugador].ultimoNumeroSacado2 = 0;

            }
            // cambiar turno
            procesoFinalizado = true;
        }

        while (!ComprobarSiLasFichasEstanListas())
        {
            yield return 0;
        }

        // Two dice always go through SiguienteTurno, which keeps the turn while a value remains.
        // One die goes on to moves only when the roll was not used here.
        if (Global.GetDosDados())
        {
            SiguienteTurno();
        }
        else if (!procesoFinalizado)
        {
            state = State.CalcularPosiciones;
        }
        else
        {
            SiguienteTurno();
        }

        NextState();

        yield return 0;
    }

    /// <summary>
    /// Computes targets for the current dice, activates the movable tokens (or moves a CPU token),
    /// then goes to MoverFicha.
    /// </summary>
    IEnumerator CalcularPosicionesState()
    {
        if (Global.GetDosDados())
        {
            ComprobarDestinosCasillasDosDados();
        }
        else
        {
            ComprobarDestinosCasillas();
        }
        
        ActivarFichas();

        state = State.MoverFicha;
        NextState();

        yield return 0;
    }

    /// <summary>
    /// Waits until every token reports its move finished, directly or through
    /// RecibirMovimientoExterno, then settles the turn.
    /// </summary>
    IEnumerator MoverFichaState()
    {
        while (!ComprobarSiLasFichasEstanListas())
        {
            yield return 0;
        }

        SiguienteTurno();

        NextState();
    }

    /// <summary>
    /// Starts the coroutine named after state plus "State". The method must be a non-public
    /// instance method that takes no parameters and returns IEnumerator.
    /// </summary>
    private void NextState()
    {
        string methodName = state + "State";
        MethodInfo info = GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
        StartCoroutine((IEnumerator)info.Invoke(this, null));
    }

    /// <summary>
    /// Sets the first seat and raises EsperarRodaoret, which releases CargarPartidaState on a new
    /// game.
    /// </summary>
    public void Empezar(int jugador)
    {
        TurnoJugador = jugador;

        jugadores[TurnoJugador] = jugadores[TurnoJugador];

        EsperarRodaoret = true;
    }

	/// <summary>
	/// Single-die roll report. A third 6 in a row sends the last moved token home if it is on the
	/// shared loop (steps 1..63), and voids the roll so the turn passes.
	/// </summary>
	public void RecibirNumeroDeDado(int numeroDado)
	{
		bool continuar = true;
        
        if (jugadores[TurnoJugador].numeroDeSeisesSacados == 2 && numeroDado == 6)
		{
			if (jugadores[TurnoJugador].ultimaFichaMovida != null &&
			    jugadores[TurnoJugador].ultimaFichaMovida.GetPosicionRelativa() < 64 &&
			    jugadores[TurnoJugador].ultimaFichaMovida.GetPosicionRelativa() != 0)
            {
			    jugadores[TurnoJugador].ultimaFichaMovida.MuertePorSeis(CrearPosicionDentroDeCasa(TurnoJugador));
            }
			continuar = false;
            jugadores[TurnoJugador].ultimaFichaMovida = null;
            jugadores[TurnoJugador].ultimoNumeroSacado = 0;
		}
        else
        {
            jugadores[TurnoJugador].ultimoNumeroSacado = numeroDado;
        }

        // Started by name, so the flag travels through StartCoroutine's single object argument.
        StartCoroutine("EsperarAQueVuelvaElDado", continuar);
    }

    /// <summary>
    /// Two-dice roll report. A third double in a row gets the same penalty; otherwise both values
    /// are stored and doubles are flagged.
    /// </summary>
    public void RecibirNumeroDeDadoDosDados(int numeroDado, int numeroDado2)
    {

        // Kept for the opposite-face flip in SiguienteTurno, because the pending values are zeroed
        // as they are used.
        lastNumbersA = numeroDado;
        lastNumbersB = numeroDado2;

        chivato = false;

        bool continuar = true;
        if (jugadores[TurnoJugador].numeroDeSeisesSacados == 2 && numeroDado == numeroDado2)
        {
            if (jugadores[TurnoJugador].ultimaFichaMovida != null &&
                jugadores[TurnoJugador].ultimaFichaMovida.GetPosicionRelativa() < 64 &&
                jugadores[TurnoJugador].ultimaFichaMovida.GetPosicionRelativa() != 0)
            {
                jugadores[TurnoJugador].ultimaFichaMovida.MuertePorSeis(CrearPosicionDentroDeCasa(TurnoJugador));
            }
            continuar = false;
            jugadores[TurnoJugador].ultimoNumeroSacado = 0;
            jugadores[TurnoJugador].ultimoNumeroSacado2 = 0;
        }
        else
        {
            jugadores[TurnoJugador].ultimoNumeroSacado = numeroDado;
            jugadores[TurnoJugador].ultimoNumeroSacado2 = numeroDado2;

            if (numeroDado == numeroDado2)
            {
                dadosDobles = true;
            }
        }

        StartCoroutine("EsperarAQueVuelvaElDado", continuar);
    }

    /// <summary>
    /// Snaps each Euler angle to the nearest value in the list, with ties going to the earlier
    /// entry. For example, an angle of 44 gives 0, 200 gives 180, and 350 gives 360.
    /// </summary>
    private Vector3 BuscarRotacionMasProxima(Quaternion _rotation)
    {
        int[] rotaciones = new int[]
        {360, -360, 270, -270, 180, -180, 90, -90, 0};

        float[] rotacionesArray = new float[3];
        float[] rotacionesArrayDestino = new float[3];

        rotacionesArray[0] = _rotation.eulerAngles.x;
        rotacionesArray[1] = _rotation.eulerAngles.y;
        rotacionesArray[2] = _rotation.eulerAngles.z;

        for (int i = 0; i < rotacionesArray.Length; i++)
        {
            float valor = 10000000;
            int posic = 0;

            for (int j = 0; j < rotaciones.Length; j++)
            {
                if (Mathf.Abs(rotaciones[j] - rotacionesArray[i]) < valor)
                {
                    valor = Mathf.Abs(rotaciones[j] - rotacionesArray[i]);
                    posic = j;
                }
            }

            rotacionesArrayDestino[i] = rotaciones[posic];
        }

        return new Vector3(rotacionesArrayDestino[0], rotacionesArrayDestino[1], rotacionesArrayDestino[2]);
    }

    /// <summary>
    /// Copies the seat's dice into ultimoDado. It then either moves on to ComprobarCinco or, for a
    /// voided roll, lets SiguienteTurno pass the turn.
    /// </summary>
    IEnumerator EsperarAQueVuelvaElDado(bool continuar)
    {
        ultimoDado = dados[TurnoJugador];

        if (continuar)
        {
            state = State.ComprobarCinco;
        }
        else
        {
            SiguienteTurno();
        }

        yield return 0;
    }

    /// <summary>
    /// Marks all 16 tokens as done, so every loop polling ComprobarSiLasFichasEstanListas can go
    /// on.
    /// </summary>
    public void RecibirMovimientoExterno()
    {
        for (int i = 0; i < 4; i++)
        {
            foreach (var ficha in jugadores[i].fichasScripts)
            {
                ficha.SetMovimientoHecho(true);
            }
        }
    }

    /// <summary>
    /// Spends the die used by the chosen option (1 is the first die, 2 the second, 3 both). A value
    /// parked by a bonus goes back into die B for option 2 and into die A otherwise.
    /// </summary>
    public void RecibirMovimientoExternoDosDados(int movimiento)
    {
        if (movimiento == 1)
        {
            jugadores[TurnoJugador].ultimoNumeroSacado = 0;

            if (intercanviDauAlternatiu != 0)
            {
                jugadores[TurnoJugador].ultimoNumeroSacado = intercanviDauAlternatiu;

                intercanviDauAlternatiu = 0;
            }
        }
        else if (movimiento == 2)
        {
            jugadores[TurnoJugador].ultimoNumeroSacado2 = 0;

            if (intercanviDauAlternatiu != 0)
            {
                jugadores[TurnoJugador].ultimoNumeroSacado2 = intercanviDauAlternatiu;

                intercanviDauAlternatiu = 0;
            }
        }
        else if (movimiento == 3)
        {
            jugadores[TurnoJugador].ultimoNumeroSacado2 = 0;
            jugadores[TurnoJugador].ultimoNumeroSacado = 0;

            if (intercanviDauAlternatiu != 0)
            {
                jugadores[TurnoJugador].ultimoNumeroSacado = intercanviDauAlternatiu;

                intercanviDauAlternatiu = 0;
            }
        }

        RecibirMovimientoExterno();
    }

    public void MovimientoOnline(Ficha _ficha)
    {

    }

    /// <summary>
    /// Turns off the collider of every token.
    /// </summary>
    public void DesactivarColliders()
    {
        for (int i = 0; i < 4; i++)
        {
            foreach (var ficha in jugadores[i].fichasScripts)
            {
                ficha.DesactivarCollider();
            }
        }
    }

    /// <summary>
    /// Remote call that passes the turn. It only updates the turn data and state, without calling
    /// NextState.
    /// </summary>
    [RPC]

    public void PasarAlSiguienteTurnoExterno()
    {
        SiguienteTurno();
    }

    /// <summary>
    /// Returns the square for a route step of the current seat.
    /// </summary>
    public CasillaScript DevuelveCasillaAPartirDeNumero(int numero)
    {
        return DevuelveCasillaAPartirDeNumero(numero, TurnoJugador);
    }

    /// <summary>
    /// Maps a route step 1..72 to that seat's square component. Any other step is logged and
    /// returns null, as does a seat outside 0..3.
    /// </summary>
    public CasillaScript DevuelveCasillaAPartirDeNumero(int numero, int jugador)
    {
        if (numero > 0 && numero < 73)
        {
            switch (jugador)
            {
                case 0:
                    
                    return casillasRojo[numero].GetComponent<CasillaScript>();

                case 1:
                    return casillasVerde[numero].GetComponent<CasillaScript>();

                case 2:
                    return casillasAmarillo[numero].GetComponent<CasillaScript>();

                case 3:
                    return casillasAzul[numero].GetComponent<CasillaScript>();
            }
        }
        else
        {
            Debug.Log("Error: Ese numero de casilla no existe" + numero + jugador);
        }

        return null;
    }

    /// <summary>
    /// Reverse of the route tables: finds the step whose square has the given absolute number. Blue
    /// (seat 3) with square 30 gives step 9. If nothing matches, step 1 is returned.
    /// </summary>
    public int TraductorDeCasillas(int jugador, int numeroCasillaAbsoluta)
    {
        int numero = 1;

        switch (jugador)
        {
            case 0:
                for (int i = 1; i < casillasRojo.Length; i++)
                {
                    if (casillasRojo[i].GetComponent<CasillaScript>().numero == numeroCasillaAbsoluta)
                    {
                        numero = i;
                        break;
                    }
                }

                break;
            case 1:
                for (int i = 1; i < casillasRojo.Length; i++)
                {
                    if (casillasVerde[i].GetComponent<CasillaScript>().numero == numeroCasillaAbsoluta)
                    {
                        numero = i;
                        break;
                    }
                }

                break;
            case 2:
                for (int i = 1; i < casillasRojo.Length; i++)
                {
                    if (casillasAmarillo[i].GetComponent<CasillaScript>().numero == numeroCasillaAbsoluta)
                    {
                        numero = i;
                        break;
                    }
                }

                break;
            case 3:
                for (int i = 1; i < casillasRojo.Length; i++)
                {
                    if (casillasAzul[i].GetComponent<CasillaScript>().numero == numeroCasillaAbsoluta)
                    {
                        numero = i;
                        break;
                    }
                }

                break;
        }

        return numero;
    }

    /// <summary>
    /// Replaces the current seat's dice bundle with the one passed in.
    /// </summary>
    public void AsignarDadoEnCurso(Dado _dado)
    {
        dados[TurnoJugador] = _dado;
    }

    /// <summary>
    /// Records the token that the three-sixes penalty would send home.
    /// </summary>
    public void AsignarUltimaFichaMovida(Ficha _ficha)
    {
        jugadores[TurnoJugador].ultimaFichaMovida = _ficha;
    }

    /// <summary>
    /// Stores a bonus move for the current seat. It is ignored once the team has won (team play) or
    /// the seat has four tokens at the end. A notice for 10 or 20 appears while fewer than four
    /// tokens stand on meta squares.
    /// </summary>
    public void SetDadoAlternatiu(int valor)
    {
        if (Global.GetJuegoPorEquipos())
        {
            if (aGanadoUnEquipo != -1)
            {
                return;
            }
        }
        else
        {
            if (jugadores[TurnoJugador].fichasEnMeta >= 4)
            {
                return;
            }
        }

        int numeroFichasEnMeta = 0;

        foreach (var ficha in jugadores[TurnoJugador].fichasScripts)
        {
            if (ficha.DevuelveCasilla() !=null && ficha.DevuelveCasilla().meta)
            {
                numeroFichasEnMeta++;
            }
        }

        if (numeroFichasEnMeta < 4)
        {
            if (valor == 10)
            {
                MostrarAvisos(TurnoJugador, 1); // SALVO LALOMO
            }

            if (valor == 20)
            {
                MostrarAvisos(TurnoJugador, 2); // SALVO UN DOS
            }
        }

        // The value is stored even when it is neither 10 nor 20.
        this.dadoAlternatiu = valor;
    }

    /// <summary>
    /// Seat finished in team play: lowers its team's count and declares the team the winner at 0.
    /// It then points the seat's slot at the partner's record, so that seat now moves the partner's
    /// tokens.
    /// </summary>
    private void JugarConLasFichasDelCompanero(int jugador)
    {

        if (jugador == 0 || jugador == 2)
        {
            yellowRedTeam--;
        }
        else if (jugador == 1 || jugador == 3)
        {
            greenBlueTeam--;
        }


        if (yellowRedTeam == 0)
        {
            aGanadoUnEquipo = 0;
        }
        else if (greenBlueTeam == 0)
        {
            aGanadoUnEquipo = 1;
        }

        int companero = jugador;

        // The partner sits two seats on: 0 and 2 pair up, as do 1 and 3. For example, 3+2 = 5
        // wraps to 1.
        companero += 2;

        if (companero > 3)
        {
            companero -= 4;
        }

        jugadores[jugador] = jugadores[companero];
    }

    /// <summary>
    /// Queues a partner swap for seats 0..3; any other value is ignored.
    /// </summary>
    public void CambioConCompanyero(int jugador)
    {
        if (jugador == 0)
        {
            jugadorParaCambiarPorCompanyero[0] = 1;
        }

        if (jugador == 1)
        {
            jugadorParaCambiarPorCompanyero[1] = 1;
        }

        if (jugador == 2)
        {
            jugadorParaCambiarPorCompanyero[2] = 1;
        }

        if (jugador == 3)
        {
            jugadorParaCambiarPorCompanyero[3] = 1;
        }
    }

    /// <summary>
    /// Records the winning seat for SiguienteTurnoState.
    /// </summary>
    public void HaGanado(int jugador)
    {
        aGanadoUnJugador = jugador;
    }

    public void AnimacionAGanado(int jugador)
    {
       StartCoroutine("AnimacionGanado", jugador);
    }

    /// <summary>
    /// Celebrates a win. After two seconds, six rounds punch each token currently owned by the seat
    /// 20 units in a random direction, pausing 0.5–0.7 s between punches.
    /// </summary>
    IEnumerator AnimacionGanado(int jugador)
    {
        audioManager.PlaySoundEffect(e_SoundEffects.aplausos2, 0.6f);

        yield return new WaitForSeconds(2f);

        float min = 0.5f;
        float max = 0.7f;

        for (int i = 0; i < 6; i++)
        {
            foreach (var _fichas in fichasScripts)
            {
                if (_fichas.GetJugador() == jugador)
                {
                    // Integer Random.Range(-10, 10) gives values from -10 to 9. A (0, 0) draw
                    // normalizes to zero, so that punch does not move the token.
                    _fichas.gameObject.PunchPosition((new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0).normalized) * 20f, 2f, 0f);
                    yield return new WaitForSeconds(Random.Range(min, max));
                }
            }
        }
    }

    /// <summary>
    /// Escape, which Unity also reports for the Android back button, opens the pause dialog.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseMenu();
        }
    }

    public void IntermediarioAvisos(int jugador, int idAviso)
    {
        this.MostrarAvisos(jugador, idAviso);
    }

    /// <summary>
    /// Loads the Title scene directly, without the camera and canvas steps of VolverAlMenu.
    /// </summary>
    public void ContinuarYes()
    {
        Application.LoadLevel("Title");
    }

    private void ShowCanvasAlert(string titulo, string descripcion)
    {
        winAlert.ShowAlert(titulo, descripcion);
    }

    /// <summary>
    /// Returns the opposite face of a six-sided die, 7 minus the value. Both 0 and any value
    /// outside 1..6 give 0.
    /// </summary>
    private int DadoAlReves(int numero)
    {
        int numRetorn = 0;

        switch (numero)
        {
            case 0:
                numRetorn = 0;
                break;

            case 1:
                numRetorn = 6;
                break;
            case 2:
                numRetorn = 5;
                break;
            case 3:
                numRetorn = 4;
                break;
            case 4:
                numRetorn = 3;
                break;
            case 5:
                numRetorn = 2;
                break;
            case 6:
                numRetorn = 1;
                break;
        }

        return numRetorn;
    }
}
