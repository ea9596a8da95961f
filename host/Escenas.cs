// The scenes that the engine would load, built in code: only the objects and fields that the scripts
// look up or bind. Also the templates and blank clips that Resources hands out. Art is a blank
// placeholder: objects have no sprites or meshes beyond plain holders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Escenas
{
	/// <summary>
	/// Set on the first call to Registrar, so a later call registers nothing twice.
	/// </summary>
	static bool registradas;

	/// <summary>
	/// Ring squares built as seguro. The pattern 5, 12, 17 repeats every 17 squares, a quarter of
	/// the ring of 68.
	/// </summary>
	public static readonly int[] Seguros = { 5, 12, 17, 22, 29, 34, 39, 46, 51, 56, 63, 68 };

	/// <summary>
	/// Registers the scenes by build order (0 Loader, 1 Initializer, Title, TestDice) and the templates.
	/// </summary>
	public static void Registrar()
	{
		if (registradas) return;
		registradas = true;
		Engine.RegisterScene("Loader", () => Objeto("Loader", Vector3.zero).AddComponent<Loader>());
		Engine.RegisterScene("Initializer", () => Objeto("Initializer", Vector3.zero).AddComponent<Initializer>());
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("TestDice", TestDice);
		Engine.BuildTemplates(Plantillas);
	}

	static GameObject Objeto(string name, Vector3 position, Transform parent = null, string tag = null)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// The collider is what Consola's tap and show look for before an object takes taps.
	/// </summary>
	static GameObject Tocable(string name, Vector3 position, Transform parent = null)
	{
		var go = Objeto(name, position, parent);
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// A tap invokes method on script only when both are set. With a null script or an empty name,
	/// the tap does nothing beyond OnMouseDown.
	/// </summary>
	static UIButton Boton(GameObject go, string text, MonoBehaviour script, string method)
	{
		var b = go.AddComponent<UIButton>();
		b.Text = text;
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	static void Title()
	{
		var camara = Objeto("Main Camera", new Vector3(0, 0, -10), null, "MainCamera");
		camara.AddComponent<Camera>().orthographicSize = 10;

		var menu = Objeto("MainMenu", Vector3.zero).AddComponent<MainMenu>();
		var contenedor = Objeto("Contenedor", new Vector3(-175.6418f, 1f, 10f));
		menu.contenedor = contenedor;
		// Counts the objects boton has placed. The count sets each one's spot in a grid of ten to
		// a row, three units apart: the object with k 12 sits at (6, -3) from the container.
		int k = 0;
		Func<string, GameObject> boton = name =>
		{
			var go = Tocable(name, contenedor.transform.position + new Vector3(3 * (k % 10), -3 * (k / 10), 0), contenedor.transform);
			k++;
			return go;
		};
		Func<string, string[], UIStateToggleBtn> toggle = (name, labels) =>
		{
			var t = boton(name).AddComponent<UIStateToggleBtn>();
			// Each toggle gets its own copy, so changing one toggle's labels leaves the others
			// that were given the same array untouched.
			t.stateLabels = (string[])labels.Clone();
			return t;
		};
		Func<string, UIScrollList> lista = name =>
		{
			var l = Objeto(name, Vector3.zero, contenedor.transform).AddComponent<UIScrollList>();
			// The eight items share one name, so show lists them as DadoRojoItem 0 to 7. Each item
			// goes through boton and takes a grid spot; the list object itself takes none.
			for (int i = 0; i < 8; i++)
			{
				var item = boton(name + "Item").AddComponent<UIListItem>();
				item.list = l;
				l.items.Add(item);
			}
			return l;
		};

		// The order of these calls sets the grid spots, so moving one shifts every later button.
		menu.newGameTitleButton = boton("NewGame");
		menu.continueTitleButton = boton("Continue");
		menu.infoTitleButton = boton("Info");
		menu.wikiButton = boton("Wikipedia");
		menu.infoSuperParchis = boton("InfoDosDados");
		menu.BackToTitleButton = boton("Back");
		menu.BackToTitleButton2 = boton("Back2");

		// StateNum indexes these labels, and show prints the label: state 0 reads No.
		var reglas = new[] { "No", "Si" };
		menu.PuentesMulticolor = toggle("PuentesMulticolor", reglas);
		menu.PrimeraFichaFuera = toggle("PrimeraFichaFuera", reglas);
		menu.JuegoPorEquipos = toggle("JuegoPorEquipos", reglas);
		menu.Autotirar = toggle("Autotirar", reglas);
		menu.seisCuenta7 = toggle("seisCuenta7", reglas);
		menu.superParchis = toggle("DosDados", reglas);

		var jugadores = new[] { "Jugador", "CPU", "Nadie" };
		menu.ToogleRed = toggle("JugadorRojo", jugadores);
		menu.ToogleGreen = toggle("JugadorVerde", jugadores);
		menu.ToogleYellow = toggle("JugadorAmarillo", jugadores);
		menu.ToogleBlue = toggle("JugadorAzul", jugadores);

		menu.ScrollRed = lista("DadoRojo");
		menu.ScrollGreen = lista("DadoVerde");
		menu.ScrollYellow = lista("DadoAmarillo");
		menu.ScrollBlue = lista("DadoAzul");

		Boton(boton("start"), "Start", null, "");
		menu.label = Objeto("Label", Vector3.zero).AddComponent<SpriteText>();
		menu.loading = Objeto("Loading", new Vector3(-800, 1, 10));
		menu.laX = Objeto("X", Vector3.zero, contenedor.transform);
		menu.enterText = Objeto("EnterText", new Vector3(-800, 0, 10)).AddComponent<TextMesh>();

		menu.ocaButton = boton("Oca");
		// The object from boton also gets a UIButton, so a tap on it calls OpenOcaURL on the menu.
		Boton(menu.ocaButton, "", menu, "OpenOcaURL");
		// The close button is a child of Oca, 1.5 units to its right, and calls EliminarOca.
		Boton(Tocable("OcaClose", menu.ocaButton.transform.position + new Vector3(1.5f, 0, 0), menu.ocaButton.transform), "", menu, "EliminarOca");

		// One collection named Title is shared by every sprite the translator script gets.
		var coleccion = new tk2dSpriteCollectionData { name = "Title" };
		Func<GameObject, tk2dSprite> sprite = go =>
		{
			var s = go.AddComponent<tk2dSprite>();
			s.Collection = coleccion;
			return s;
		};
		var traductor = Objeto("Traductor", Vector3.zero).AddComponent<TraductorScript>();
		traductor.fondoNewGame = sprite(Objeto("FondoNewGame", Vector3.zero));
		traductor.fondoInfo = sprite(Objeto("FondoInfo", Vector3.zero));
		traductor.buttonNewGame = sprite(menu.newGameTitleButton);
		traductor.buttomContinue = sprite(menu.continueTitleButton);
		traductor.buttonOca = sprite(menu.ocaButton);

		var titulo = Objeto("NewTitle", Vector3.zero).AddComponent<NewTitle>();
		titulo.TitlePosition = Objeto("TitlePosition", new Vector3(0, 8, 0)).transform;
		titulo.posicionPrimerRoot = new Vector3(-12, 4, 0);

		Objeto("Star", new Vector3(10, 8, 0)).AddComponent<StarScript>();
	}

	static void TestDice()
	{
		// CasaScript and Ficha find ControlGame in Awake by the Script tag, so this object must
		// carry that tag.
		var script = Objeto("Script", Vector3.zero, null, "Script");
		var control = script.AddComponent<ControlGame>();
		// The colours are in the same order as the token templates: red, green, yellow, blue.
		control.colores = new[] { Color.red, Color.green, Color.yellow, Color.blue };
		control.GestorAvisos = Objeto("GestorAvisos", Vector3.zero);
		control.GestorAvisos.AddComponent<AvisosScript>();

		Objeto("Rodaoret", Vector3.zero, null, "Rodaoret").AddComponent<RodaoretScript>();
		var audio = Objeto("AudioManager", Vector3.zero, null, "AudioManager");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<MyAudioManager>();

		var camara = Objeto("Main Camera", new Vector3(0, 0, -10), null, "MainCamera");
		camara.AddComponent<Camera>().orthographicSize = 15;
		camara.AddComponent<CamaraControl>();
		Objeto("SecondCamera", Vector3.zero, null, "SecondCamera");

		var pausa = Objeto("PausePanel", Vector3.zero).AddComponent<PauseButtonScript>();
		pausa.superior = Objeto("PanelSuperior", new Vector3(27.2f, 0, 0));
		pausa.inferior = Objeto("PanelInferior", new Vector3(2f, 0, 0));
		pausa.PauseButton = Tocable("PauseButton", new Vector3(16, 12, 0));
		Boton(pausa.PauseButton, "Pause", pausa, "PauseMenu");
		pausa.TextoSuperiorContenedor = Objeto("TextoSuperior", pausa.superior.transform.position, pausa.superior.transform);
		pausa.TextoSuperiorContenedor.AddComponent<SpriteText>();
		// Si sits two units above the lower panel and No two below. Neither invokes a method when
		// tapped.
		pausa.botonSiContenedor = Tocable("BotonSi", pausa.inferior.transform.position + new Vector3(0, 2, 0), pausa.inferior.transform);
		Boton(pausa.botonSiContenedor, "Si", null, "");
		pausa.botonNoContenedor = Tocable("BotonNo", pausa.inferior.transform.position + new Vector3(0, -2, 0), pausa.inferior.transform);
		Boton(pausa.botonNoContenedor, "No", null, "");
		pausa.ControlGameOb = script;

		var canvas = Objeto("Canvas", Vector3.zero);
		canvas.AddComponent<RectTransform>();
		var alerta = canvas.AddComponent<WinAlertScript>();
		alerta.title = Objeto("WinTitle", Vector3.zero, canvas.transform).AddComponent<Text>();
		alerta.description = Objeto("WinDescription", Vector3.zero, canvas.transform).AddComponent<Text>();
		// The win alert keeps the same pause button whose tap calls PauseMenu.
		alerta.pauseButton = pausa.PauseButton;
		Boton(Tocable("ContinueButton", new Vector3(0, -3, 0), canvas.transform), "Ok", control, "ContinuarYes");
		control.winAlert = alerta;

		// House corners go anticlockwise from top left. House i is named i, which CasaScript
		// prints in its roll log.
		var casas = new[] { new Vector3(-13, 10, 0), new Vector3(-13, -10, 0), new Vector3(13, -10, 0), new Vector3(13, 10, 0) };
		for (int i = 0; i < 4; i++)
		{
			var casa = Tocable(i.ToString(), casas[i]);
			casa.tag = "Casa";
			casa.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			// Guante goes on before CasaScript, whose Awake fetches it with GetComponent.
			casa.AddComponent<Guante>();
			casa.AddComponent<CasaScript>();
		}

		// 100 squares: the ring of 68 plus four stretches of eight, 69 to 76, 77 to 84, 85 to 92
		// and 93 to 100.
		for (int n = 1; n <= 100; n++)
		{
			var c = Objeto("Casilla" + n, PosicionDeCasilla(n), null, "Casilla").AddComponent<CasillaScript>();
			c.numero = n;
			c.seguro = Array.IndexOf(Seguros, n) >= 0;
			// Each goal is the last square of its stretch.
			c.meta = n == 76 || n == 84 || n == 92 || n == 100;
			// A ring square with |y| > |x| is horizontal; on a stretch the test flips. Square 68,
			// at about (2.9, -8.5), is horizontal, while square 69 just inside it, at about (2.5,
			// -7.6), is not.
			c.horizontal = Math.Abs(c.transform.position.y) > Math.Abs(c.transform.position.x) == n <= 68;
		}
	}

	/// <summary>
	/// The ring of 68 runs anticlockwise on a circle, square 5 (yellow's start) at the bottom right; each
	/// colour's stretch of eight goes inward from the ring square before it.
	/// </summary>
	static Vector3 PosicionDeCasilla(int n)
	{
		int anillo = n;
		float radio = 9;
		if (n > 68)
		{
			// The ring square before each stretch: 69 to 76 run in from 68, 77 to 84 from 34, 85
			// to 92 from 51, and 93 to 100 from 17.
			int[] entradas = { 68, 34, 51, 17 };
			anillo = entradas[(n - 69) / 8];
			// The radius drops by one per step inward, so square 69 is at 8 and square 76 at 1.
			radio = 9 - ((n - 69) % 8 + 1);
		}
		// Square 5 sits at -45 degrees, and each later square adds 360/68 degrees (about 5.29).
		// Square 68 lands near 288.5 degrees.
		double angulo = (-45 + (anillo - 5) * 360.0 / 68) * Math.PI / 180;
		return new Vector3((float)(radio * Math.Cos(angulo)), (float)(radio * Math.Sin(angulo)), 0);
	}

	static void Plantillas()
	{
		foreach (var name in new[] { "FichaRoja", "FichaVerde", "FichaAmarilla", "FichaAzul" })
		{
			var ficha = new GameObject(name);
			// Ficha tints this Renderer. Its Awake switches the Collider off, and it is on only
			// while the token waits for a tap.
			ficha.AddComponent<Renderer>();
			ficha.AddComponent<Collider>();
			ficha.AddComponent<Ficha>();
			Engine.RegisterTemplate(name, ficha);
		}

		// Puntos and Numeros for each colour, except Numeros for Love and Oca: 14 dice in all.
		foreach (var color in new[] { "Blanco", "Negro", "Rojo", "Verde", "Amarillo", "Azul", "Love", "Oca" })
		{
			foreach (var tipo in new[] { "Puntos", "Numeros" })
			{
				if (tipo == "Numeros" && (color == "Love" || color == "Oca")) continue;
				var dado = new GameObject(tipo + color);
				// The face is child 0, which CasaScript fades in when it throws.
				new GameObject("Cara").transform.parent = dado.transform;
				dado.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
				// Stays off until CasaScript throws this die and switches it on.
				dado.AddComponent<Collider>().enabled = false;
				dado.AddComponent<Rigidbody>();
				dado.AddComponent<DiceScript>();
				Engine.RegisterTemplate(dado.name, dado);
			}
		}

		foreach (var name in new[] { "Label", "CPULabel", "FONTS/RootLabel" })
		{
			// Found by the path FONTS/RootLabel, but the object itself is named RootLabel.
			var label = new GameObject(name.Replace("FONTS/", ""));
			label.AddComponent<SpriteText>().Text = name == "CPULabel" ? "CPU" : "";
			Engine.RegisterTemplate(name, label);
		}
		var aviso = new GameObject("Aviso");
		aviso.AddComponent<Renderer>();
		Engine.RegisterTemplate("Aviso", aviso);
		var root = new GameObject("ROOT");
		root.AddComponent<PackedSprite>();
		Engine.RegisterTemplate("ROOT", root);
		Engine.RegisterTemplate("Title/TitleRetina", new GameObject("TitleRetina"));

		// Blank clips, in the order Resources hands them out: MyAudioManager plays them by index.
		var buenos = new[] { "gritoARodao", "aplausos2", "ficha1", "ficha2", "ficha3", "ficha4", "dado-old1",
			"dado-old2", "casa", "meta", "puente", "salida", "aplausos3", "aplausos4" };
		// Index 0 is gritoARodao and index 1 is aplausos2, the two clips e_SoundEffects names.
		foreach (var name in buenos) Engine.RegisterTemplate("Audio/Buenos/" + name, new AudioClip { name = name });
		for (int i = 1; i <= 3; i++)
		{
			// Three dice clips and three page clips, named dado1 to dado3 and page1 to page3.
			Engine.RegisterTemplate("Audio/Dado/" + i, new AudioClip { name = "dado" + i });
			Engine.RegisterTemplate("Audio/PageSounds/" + i, new AudioClip { name = "page" + i });
		}
	}
}
