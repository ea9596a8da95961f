/*
 * Drives the title menu: finger releases are matched against known buttons to play a sound and
 * either move the camera target between the info, title and new-game panels or act on the pressed
 * control. Start restores the saved rule toggles, player-type toggles and dice scroll lists from
 * EasySave, or sets default player types when no save exists. Entering a game validates the player
 * mix, saves the current choices under the same keys Start reads, then requests an interstitial
 * and waits for it. The game scene loads either when an ad event fires or when the countdown runs
 * out. Update applies the camera target every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
	

	public UIStateToggleBtn PuentesMulticolor, PrimeraFichaFuera, JuegoPorEquipos, Autotirar, seisCuenta7, superParchis;
	public GameObject contenedor;
	public GameObject continueTitleButton, infoTitleButton, newGameTitleButton, wikiButton, infoSuperParchis, BackToTitleButton, BackToTitleButton2, ocaButton;

	public Color[] coloretes;

    public SpriteText label;
    public UIScrollList ScrollRed, ScrollGreen, ScrollYellow, ScrollBlue;

    /// <summary>
    /// Target handed to contenedor.MoveUpdate each frame; the GoTo methods only change this value.
    /// </summary>
    private Vector3 cameraTarget;
    private float tiempo;
    /// <summary>
    /// Localized texts set in Awake; alertButtonClicked compares the pressed label against botonSi.
    /// </summary>
    private string botonSi, botonNo, titulo, cuerpo;
	public GameObject loading;

    public UIStateToggleBtn ToogleRed, ToogleGreen, ToogleYellow, ToogleBlue;

    private Vector3 positionTitle, positionNewGame, positionInfo;

	/// <summary>
	/// Cleared by the first GoToDos, so the EnsenyarAlerta coroutine starts only once per menu
	/// instance.
	/// </summary>
	private bool ensenyarAlert = true;

	private AudioSource aSource;

	public GameObject laX;

	private string idioma;

    public TextMesh enterText;

    private string[] buttones;

    /// <summary>
    /// Handlers are attached here and detached in OnDisable, so a disabled menu gets no finger or
    /// ad callbacks.
    /// </summary>
    void OnEnable () {
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        Prime31.AdMobAndroidManager.interstitialDismissingScreenEvent += AdsShown;
        Prime31.AdMobAndroidManager.interstitialLeavingApplicationEvent += AdsShown;
        Prime31.AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReady; 
    }

    /// <summary>
    /// Shows the interstitial as soon as the request made in ShowADS is filled.
    /// </summary>
    void InterstitialReady()
    {
        Prime31.AdMobAndroid.displayInterstital();
    }

    void OnDisable () {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        Prime31.AdMobAndroidManager.interstitialDismissingScreenEvent -= AdsShown;
        Prime31.AdMobAndroidManager.interstitialLeavingApplicationEvent -= AdsShown;
        Prime31.AdMobAndroidManager.interstitialReceivedAdEvent -= InterstitialReady; 
    }

    void FingerGestures_OnFingerDown(int finger, Vector2 posicion) {
    }

    void FingerGestures_OnFingerUp(int finger, Vector2 posicion, float time) {

        // Resolves the object under the release point; null means nothing was hit and no branch
        // runs.
        GameObject goPulsado = SampleBase.PickObject(posicion);

        if (goPulsado == newGameTitleButton) { 

            Debug.Log("Pulsado boton");
            aSource.PlayOneShot((AudioClip)Resources.Load("Audio/PageSounds/2", typeof(AudioClip)), 0.8f);

            GoToDos(); 
        }
        else if (goPulsado == BackToTitleButton || goPulsado == BackToTitleButton2) {
            aSource.PlayOneShot((AudioClip)Resources.Load("Audio/PageSounds/3", typeof(AudioClip)), 0.8f);
            GoToUno(); 
        }
        else if (goPulsado == infoTitleButton) { 
            aSource.PlayOneShot((AudioClip)Resources.Load("Audio/PageSounds/1", typeof(AudioClip)), 0.6f);
            GoToCero(); 
        }
        else if (goPulsado == continueTitleButton) { ContinueGame(); }
        else if (goPulsado == wikiButton) { Wikipedia(); }
        else if (goPulsado == infoSuperParchis) { InfoSuperParchis(); }
        else if (goPulsado != null ) {
            // The dice click is skipped for scroll lists and their items, so scrolling a dice list
            // makes no sound.
            if(goPulsado.GetComponent<UIScrollList>() == null && goPulsado.GetComponent<UIListItem>() == null) {
                aSource.PlayOneShot((AudioClip)Resources.Load("Audio/Buenos/dado-old1", typeof(AudioClip)), 0.4f);
            }
            if (goPulsado.GetComponent<UIStateToggleBtn>() != null) {
                goPulsado.GetComponent<UIStateToggleBtn>().ToggleState();
            }
            // Only a UIButton whose object is named "start" begins a game; other buttons just get
            // the click sound.
            if (goPulsado.GetComponent<UIButton>() != null && goPulsado.name == "start") {
                EnterGame();
            }
        }
    }

    /// <summary>
    /// Rule texts exist only for "es" and "en"; any other language shows an alert with empty title
    /// and body.
    /// </summary>
    void InfoSuperParchis() {
        string titulo = string.Empty;
        string descripcion = string.Empty;

        if (Global.GetIdioma() == "es") {
            titulo = "Reglas Superparchis";
            descripcion = "- Al sacar un 5 sacas ficha de casa. Si sacas 5 en los dos dados sacaras dos fichas de casa si es posible. \n" +
                "- Si el jugador saca el mismo número en los dos dados repetirá turno. Si todas la fichas estan fuera de casa contará despues con los numeros que estan en la cara contraria del dado. \n" +
                "- Si sacas doble 3 veces seguidas la ultima ficha movida ira a casa. \n" +
                "- Con un doble estas obligado a dehacer un puente. No puedes volver a formar el puente con las mismas fichas moviendo primero una y despues la otra.";
        }
        else if (Global.GetIdioma() == "en") {
            titulo = "American Edition Rules";
            descripcion = "- Each time a five is tossed, the player must start another piece, if viable. \n" +
                "-  When a double (doubles) is tossed before all four pawns have been entered, the player takes his turn as usual and gains another roll of the dice. In addition they can split the roll between two pawns. When a double is tossed after all four pawns are entered, values on the reverse side of the dice are also used. \n" +
                "- The third consecutive doublet rolled in one turn is a penalty, the las moved pawn goes back to their nest. \n" +
                "- When a double (doubles) is tossed and you have a blockade you can only move the pawns from the blockade, you can't make another blockade with the same pawns on the same turn.";
        }
        Prime31.EtceteraAndroid.showAlert(titulo, descripcion, "Ok");
    }

    void Awake() {
		buttones = new string[] {"Ok"};

		// Added at runtime rather than taken from the object, so the menu always has its own
		// source for one-shot sounds.
		aSource = this.gameObject.AddComponent<AudioSource>();
		// Fixed camera positions for the three panels; the x value picks the panel and z stays 10.
		positionTitle = new Vector3(-175.6418f,1f,10f);
		positionNewGame = new Vector3(-481.03f,1f,10f);
		positionInfo = new Vector3(131.5f,1f,10f);
		idioma = Global.GetIdioma();
		
		Debug.Log("Idioma del juego: " + Application.systemLanguage.ToString());
		if(idioma == "es") {
			titulo = "Botones bloqueados";
			cuerpo = "En la versión lite no puedes cambiar estas opciones. Compra la versión completa para disfrutar de partidas emocionantes con 4 jugadores.";
			botonSi = "Comprar";
			botonNo = "Probar Lite";	
		}
		else {
			titulo = "Buttons blocked";
			cuerpo = "You can't change this values in the lite version. Buy the full version to play awesome games with your family and friends";
			botonSi = "Buy!";
			botonNo = "Continue.";	
		}
		
		// The menu opens on the title panel.
		cameraTarget = positionTitle;
	}

    /// <summary>
    /// Calls ScrollToItem again each frame until ReturnIndexOfTheScroll reports the requested item,
    /// then ends.
    /// </summary>
    IEnumerator MoverScroll(UIScrollList _scroll, int _item) {
        while (ReturnIndexOfTheScroll(_scroll) != _item) {
            _scroll.ScrollToItem(_item, 0);
            yield return 0;
        }
    }

    void Start() {
        // The presence of the "SuperParchis" file selects restoring saved choices instead of the
        // defaults below.
        if (EasySave.fileExists("SuperParchis")) {
            int[] tipoDeJugador = EasySave.loadIntArray("TipoDeJugador");
            int[] tipoDeDado = EasySave.loadIntArray("TipoDeDado");
            StartCoroutine(MoverScroll(ScrollRed, tipoDeDado[0]));
            StartCoroutine(MoverScroll(ScrollGreen, tipoDeDado[1]));
            StartCoroutine(MoverScroll(ScrollYellow, tipoDeDado[2]));
            StartCoroutine(MoverScroll(ScrollBlue, tipoDeDado[3]));

            // Each toggle is stepped until its state equals the stored value, because the toggle
            // is only moved through ToggleState.
            while (PuentesMulticolor.StateNum != EasySave.loadInt("PuentesMulticolor")) {
                PuentesMulticolor.ToggleState();
            }
            while (PrimeraFichaFuera.StateNum != EasySave.loadInt("PrimeraFichaFuera")) {
                PrimeraFichaFuera.ToggleState();
            }
            while (superParchis.StateNum != EasySave.loadInt("SuperParchis")) {
                superParchis.ToggleState();
            }
            while (JuegoPorEquipos.StateNum != EasySave.loadInt("JuegoPorEquipos")) {
                JuegoPorEquipos.ToggleState();
            }
            while (Autotirar.StateNum != EasySave.loadInt("Autotirar")) {
                Autotirar.ToggleState();
            }
            while (seisCuenta7.StateNum != EasySave.loadInt("seisCuenta7")) {
                seisCuenta7.ToggleState();
            }
            while (ToogleRed.StateNum != tipoDeJugador[0]) {
                ToogleRed.ToggleState();
            }
            while (ToogleGreen.StateNum != tipoDeJugador[1]) {
                ToogleGreen.ToggleState();
            }
            while (ToogleYellow.StateNum != tipoDeJugador[2]) {
                ToogleYellow.ToggleState();
            }
            while (ToogleBlue.StateNum != tipoDeJugador[3]) {
                ToogleBlue.ToggleState();
            }
        } else {
            // Defaults with no save: yellow 0, blue 2, red 1, green 2, which is one player with
            // state 0 and so passes ComprobarOpciones.
            while (ToogleYellow.StateNum != 0) {
                ToogleYellow.ToggleState();
            }
            while (ToogleBlue.StateNum != 2) {
                ToogleBlue.ToggleState();
            }
            while (ToogleRed.StateNum != 1) {
                ToogleRed.ToggleState();
            }
            while (ToogleGreen.StateNum != 2) {
                ToogleGreen.ToggleState();
            }
        }


		// The "laoca" flag is written by EliminarOca, so the button stays hidden in later
		// sessions.
		if(EasySave.fileExists("laoca")) {
			ocaButton.SetActive(false);	
		}
		
		// Boton continuar partida
		if(EasySave.fileExists("PartidaGuardada")) {
			// The continue button shows only if the file exists and the stored flag is true;
			// EnterGame stores false when a new game starts.
			continueTitleButton.active = EasySave.loadBool("PartidaGuardada");	
		}else continueTitleButton.active = false;
		
        if (Global.GetIdioma() != "es") {
            ToogleBlue.SetStateLabel(0, "Player");
            ToogleRed.SetStateLabel(0, "Player");
            ToogleGreen.SetStateLabel(0, "Player");
            ToogleYellow.SetStateLabel(0, "Player");
        }
		
		if(idioma == "es") {
			Prime31.EtceteraAndroid.askForReview(7, 7, 24, "¿Te gusta Parchis HD?", "Sería genial si lo puntuaras en la Play Store", false);
		}
		else {
			Prime31.EtceteraAndroid.askForReview(7, 7, 24, "Like Parchis HD?", "It would be nice if you rate it at the Play Store", false);
		}
		
	}

	/// <summary>
	/// Order matters: validate, show the loading panel, save the choices, clear the saved-game
	/// flag, then start the ad wait.
	/// </summary>
	void EnterGame() {
		Debug.Log("Entrando en juego");
		if (ComprobarOpciones() == false)
		{
			return;
		}
		Debug.Log("Opciones correctas");
		CentrarEnLoading();
		UpdateStates();
		
		EasySave.saveBool(false, "PartidaGuardada");
		EnterConcretePlatformGame ();
	}

	/// <summary>
	/// Skips validation and saving, so the stored choices and the saved-game flag stay as they
	/// were.
	/// </summary>
	void ContinueGame() {
		CentrarEnLoading();
		EnterConcretePlatformGame();
	}

	void CentrarEnLoading () {
		Camera.main.transform.position = new Vector3(loading.transform.position.x, loading.transform.position.y, Camera.main.transform.position.z);
	}
	
	void EnterConcretePlatformGame() {
		StartCoroutine(ShowADS("TestDice"));
	}
	
	/// <summary>
	/// Waits up to about 26 seconds: segundos counts 25 down to 0 with one second per pass, and the
	/// level loads after the loop. AdsShown can end it sooner.
	/// </summary>
	IEnumerator ShowADS(string level2Load) {
		string idioma = Global.GetIdioma();
		Prime31.AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		
		if(idioma == "en") {
			// Only English gets this initial text; other languages keep the text already on
			// enterText until the first tick.
			enterText.text = "Loading...";
		}
		
        int segundos = 25;
        while(segundos >= 0) {
			yield return new WaitForSeconds(1.0f);

			if(idioma == "es") {
				enterText.text = "Esperando publicidad... (" + segundos.ToString() + ")";
			}
			else {
				enterText.text = "Waiting Ads... (" + segundos.ToString() + ")";
			}
            segundos--;
		}


        Application.LoadLevel(level2Load);
        yield break;
	}

    /// <summary>
    /// Stops every coroutine on this component, including the countdown and any MoverScroll still
    /// running, so the level loads once from here.
    /// </summary>
    void AdsShown() {
        this.StopAllCoroutines();
        Application.LoadLevel("TestDice");
    }
	
	IEnumerator EnsenyarAlerta() {
		yield return new WaitForSeconds(0.9f);
	}
	
	void alertButtonClicked(string buttonText) {
        if (buttonText == botonSi) {
            Application.OpenURL("http://itunes.apple.com/us/app/parchis-hd/id379300407?mt=8&uo=4");
        }
	}
	
	/// <summary>
	/// Writes player types and dice choices in the order red, green, yellow, blue, the same order
	/// Start reads back.
	/// </summary>
	void UpdateStates(){
		
		// States
		int[] tipoDeJugador = new int[4];
        int[] tipoDeDado = new int[4];
		
		tipoDeJugador[0] = ToogleRed.CurAnimIndex;
		tipoDeJugador[1] = ToogleGreen.CurAnimIndex;
		tipoDeJugador[2] = ToogleYellow.CurAnimIndex;
		tipoDeJugador[3] = ToogleBlue.CurAnimIndex;

        tipoDeDado[0] = ReturnIndexOfTheScroll(ScrollRed);
        tipoDeDado[1] = ReturnIndexOfTheScroll(ScrollGreen);
        tipoDeDado[2] = ReturnIndexOfTheScroll(ScrollYellow);
        tipoDeDado[3] = ReturnIndexOfTheScroll(ScrollBlue);
		
		EasySave.save(tipoDeJugador, "TipoDeJugador");
        EasySave.save(tipoDeDado, "TipoDeDado");
		
		
		// Reglas
		EasySave.saveInt(PuentesMulticolor.CurAnimIndex, "PuentesMulticolor");
		EasySave.saveInt(PrimeraFichaFuera.CurAnimIndex, "PrimeraFichaFuera");
		EasySave.saveInt(superParchis.CurAnimIndex, "SuperParchis");
		EasySave.saveInt(JuegoPorEquipos.CurAnimIndex, "JuegoPorEquipos");
		EasySave.saveInt(Autotirar.CurAnimIndex, "Autotirar");
		EasySave.saveInt(seisCuenta7.CurAnimIndex, "seisCuenta7");
	}
	
	void Wikipedia() {
		// Spanish and Catalan open the Spanish article; every other language opens the English
		// one.
		if(idioma == "es" || idioma == "ca"){
			Prime31.EtceteraAndroid.showWebView("http://es.wikipedia.org/wiki/Parchis");	
		}else Prime31.EtceteraAndroid.showWebView("http://en.wikipedia.org/wiki/Parchis");
	}
	
	public void EliminarOca () {
		EasySave.saveBool(true, "laoca");
		ocaButton.SetActive(false);	
	}
    /// <summary>
    /// Each item owns a window of width 1/(Count-1) centred on its position. With Count 5 the step
    /// is 0.25, so 0.3 lies in (0.125, 0.375) and gives item 1. A position exactly on a window edge
    /// matches no item and returns 0.
    /// </summary>
    private int ReturnIndexOfTheScroll(UIScrollList _SL) {
        float _i = 1f / (_SL.Count - 1);
        for (int _j = 0; _j < _SL.Count; _j++) {
            if (_SL.ScrollPosition > _j * _i - (_i / 2) && _SL.ScrollPosition < _j * _i + (_i / 2)) {
                return _j;
            }
        }
        return 0;
    }
	bool intToBool (int numero) {
		if(numero == 0) return false;
		else return true;
	}
    
    void GoToDos () {
	
		if(ensenyarAlert) {
			ensenyarAlert = false;
			// Started by name, so it can also be stopped by name with StopCoroutine.
			StartCoroutine("EnsenyarAlerta");	
		}
		cameraTarget = positionNewGame;
    }
    void GoToUno () {
        cameraTarget = positionTitle;
    }
	void GoToCero () {
        cameraTarget = positionInfo;
    }

	/// <summary>
	/// Counts player toggles by state: 0 counts toward the human total, 1 toward the first CPU
	/// total, 2 toward the second. The game is refused with no state-0 toggle, with three or more
	/// state-2 toggles, or with team mode on and any state-2 toggle. Each refusal shows an alert
	/// first.
	/// </summary>
	bool ComprobarOpciones () {
		
		int[] tipoDeJugador = new int[4];
		
		tipoDeJugador[0] = ToogleRed.CurAnimIndex;
		tipoDeJugador[1] = ToogleGreen.CurAnimIndex;
		tipoDeJugador[2] = ToogleYellow.CurAnimIndex;
		tipoDeJugador[3] = ToogleBlue.CurAnimIndex;
		
		int humanOPlayers = 0;
		int cpu1OPlayers = 0;
		int cpu2OPlayers = 0;
        int opcionPulsada = JuegoPorEquipos.CurAnimIndex;

		bool equipos = intToBool(opcionPulsada);
		
		foreach (int p in tipoDeJugador) {
			if( p == 0) humanOPlayers ++;
			else if(p == 1 ) cpu1OPlayers ++;
			else if(p == 2 ) cpu2OPlayers ++;
		}
		
		if(humanOPlayers == 0) {
			string jajaElMensajeMasChulo;
			if(idioma == "es") jajaElMensajeMasChulo = "Se necesita 1 jugador humano. Ver jugar a la maquina debe ser muy aburrido, ¿No?";
			else jajaElMensajeMasChulo = "Min. 1 human player.";
			Prime31.EtceteraAndroid.showAlert("Info", jajaElMensajeMasChulo, "Ok");
			return false;
		}
		if(cpu2OPlayers > 2) {
			string jajaElMensajeMasChulo;
			if(idioma == "es") jajaElMensajeMasChulo = "Se necesitan 2 jugadores para jugar";
			else jajaElMensajeMasChulo = "Min. 2 players required";
			Prime31.EtceteraAndroid.showAlert("Info", jajaElMensajeMasChulo, "Ok");
			return false;	
		}
		if(equipos && cpu2OPlayers > 0) {
			string jajaElMensajeMasChulo;
			if(idioma == "es") jajaElMensajeMasChulo = "Para jugar por equipos se requieren 4 jugadores";
			else jajaElMensajeMasChulo = "Team mode requires 4 players";
			Prime31.EtceteraAndroid.showAlert("Info", jajaElMensajeMasChulo, "Ok");
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The extra marker follows the superParchis toggle; any state other than 0 or 1 leaves it
	/// unchanged.
	/// </summary>
	void Update(){
		if(superParchis.CurAnimIndex == 1)laX.active = true;
		else if(superParchis.CurAnimIndex == 0)laX.active = false;
		
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		
		contenedor.MoveUpdate(cameraTarget, 1.5f);
		// The label is blanked while tiempo is at or below zero; otherwise tiempo counts down by
		// frame time.
		if(tiempo <= 0){
			label.Text = string.Empty;
		}else tiempo -= Time.deltaTime;
	}

	void OpenOcaURL () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.calronia.ocaFree");
	}
}
