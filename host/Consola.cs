// The host's commands, one a line: wait S, tap NAME [N], key KEY, answer BUTTON, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Consola
{
	/// <summary>
	/// Starts scene 0 and runs the frames of the boot, up to the title.
	/// </summary>
	public static void Iniciar()
	{
		// Registrar does nothing after its first call. It has to run before Engine.Start so that
		// scene 0 is registered.
		Escenas.Registrar();
		Engine.Start(0);
		Correr(0.1f);
	}

	static void Correr(float segundos)
	{
		// Sixty frames to a second, rounded. For example, wait 0.1 runs 6 frames and wait 2 runs
		// 120, while zero or a negative time runs none.
		int frames = (int)Math.Round(segundos * 60);
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
	}

	public static void Ejecutar(string linea)
	{
		Engine.Out.WriteLine("> " + linea);
		var partes = linea.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (partes.Length == 0) return;
		try
		{
			switch (partes[0])
			{
				case "wait":
					// With the invariant culture the decimal point is always a dot, whatever the
					// machine's locale.
					Correr(float.Parse(partes[1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					// N counts from 0 among the active objects of that name, numbered as show
					// numbers them. Without N the first is taken.
					var go = Buscar(partes[1], partes.Length > 2 ? int.Parse(partes[2]) : 0);
					if (go == null) Engine.Print("host", "nothing active named " + linea.Substring(4));
					else Tocar(go);
					// One frame follows every tap, even when nothing was found, so what the tap
					// set off gets to run.
					Engine.Frame();
					break;
				case "key":
					// Key names match KeyCode members ignoring case, so space and Space both work.
					// An unknown name throws ArgumentException, which is caught below.
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), partes[1], true));
					Engine.Frame();
					break;
				case "answer":
					// The button is all the text after the first space, so a label that contains
					// spaces stays whole.
					string boton = linea.Substring(linea.IndexOf(' ') + 1).Trim();
					if (!Prime31.EtceteraAndroidManager.Answer(boton)) Engine.Print("host", "no open alert has the button " + boton);
					Engine.Frame();
					break;
				case "show":
					Mostrar();
					break;
				default:
					Engine.Print("host", "commands: wait S | tap NAME [N] | key KEY | answer BUTTON | show");
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			// Only bad numbers, a missing argument and an unknown key name land here. Any other
			// exception is not caught.
			Engine.Print("host", "could not read: " + linea);
		}
	}

	static string Nombre(GameObject go)
	{
		// (Clone) has seven characters, so FichaRoja(Clone) gives FichaRoja.
		return go.name.EndsWith("(Clone)") ? go.name.Substring(0, go.name.Length - 7) : go.name;
	}

	/// <summary>
	/// The Nth (from 0) active object of that name; a copy answers to its template's name.
	/// </summary>
	public static GameObject Buscar(string name, int n)
	{
		// Walks Engine.ActiveObjects in the same order Mostrar uses. An index past the last match
		// gives null.
		return Engine.ActiveObjects().Where(go => Nombre(go) == name).Skip(n).FirstOrDefault();
	}

	/// <summary>
	/// As a finger would: down and up at its position, then, if its collider is on, OnMouseDown, its
	/// button's method and its list.
	/// </summary>
	static void Tocar(GameObject go)
	{
		var posicion = go.transform.position;
		try
		{
			// A failure in the gesture code goes to Engine.Fail, and the rest of the tap still
			// runs.
			FingerGestures.Touch(new Vector2(posicion.x, posicion.y));
		}
		catch (Exception e)
		{
			Engine.Fail(e);
		}
		var collider = go.GetComponent<Collider>();
		// This is the same collider test Mostrar uses to list what can be tapped.
		if (collider == null || !collider.enabled) return;
		go.SendMessage("OnMouseDown");
		var boton = go.GetComponent<UIButton>();
		// Buttons built with no script or an empty method, such as start, BotonSi and BotonNo,
		// invoke nothing here.
		if (boton != null && boton.scriptWithMethodToInvoke != null && boton.methodToInvoke != "")
		{
			boton.scriptWithMethodToInvoke.Invoke(boton.methodToInvoke, 0);
		}
		var item = go.GetComponent<UIListItem>();
		// A list item scrolls its list to its own index in items.
		if (item != null) item.list.ScrollToItem(item.list.items.IndexOf(item), 0);
	}

	/// <summary>
	/// The visible texts, what can be tapped, and each token's square.
	/// </summary>
	static void Mostrar()
	{
		var activos = Engine.ActiveObjects().ToList();
		var etiquetas = new Dictionary<GameObject, string>();
		foreach (var grupo in activos.GroupBy(Nombre).Select(g => g.ToList()))
		{
			// A name held by one object stays bare. Shared names get 0, 1 and so on in
			// ActiveObjects order, the same count Buscar uses, so FichaRoja 2 here is what tap
			// FichaRoja 2 reaches.
			for (int i = 0; i < grupo.Count; i++) etiquetas[grupo[i]] = Nombre(grupo[i]) + (grupo.Count > 1 ? " " + i : "");
		}
		Func<GameObject, string> etiqueta = go => etiquetas[go];

		Engine.Print("show", "scene " + Engine.SceneName + " at " + Engine.time.ToString("F1", CultureInfo.InvariantCulture) + " s");
		foreach (var go in activos)
		{
			var textos = new List<string>();
			var st = go.GetComponent<SpriteText>();
			if (st != null) textos.Add(st.Text);
			var tm = go.GetComponent<TextMesh>();
			if (tm != null) textos.Add(tm.text);
			var ui = go.GetComponent<UnityEngine.UI.Text>();
			if (ui != null) textos.Add(ui.text);
			var boton = go.GetComponent<UIButton>();
			if (boton != null) textos.Add(boton.Text);
			var toggle = go.GetComponent<UIStateToggleBtn>();
			if (toggle != null) textos.Add(toggle.stateLabels[toggle.StateNum]);
			var lista = go.GetComponent<UIScrollList>();
			// Scroll position times the last index, rounded. With Count 8 and position 0.5 this
			// gives 3.5, which Math.Round takes to the even 4.
			if (lista != null) textos.Add("item " + Math.Round(lista.ScrollPosition * (lista.Count - 1)));
			var sprite = go.GetComponent<tk2dSprite>();
			if (sprite != null && sprite.spriteName != "") textos.Add("sprite " + sprite.spriteName);
			foreach (var t in textos.Where(t => t != "")) Engine.Print("text", etiqueta(go) + ": " + t);
		}
		var tocables = activos.Where(go => go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled);
		Engine.Print("tappable", string.Join(", ", tocables.Select(etiqueta)));
		foreach (var go in activos.Where(go => go.GetComponent<Ficha>() != null))
		{
			var casilla = go.GetComponent<Ficha>().DevuelveCasilla();
			// A token with no square is reported as home.
			Engine.Print("token", etiqueta(go) + ": " + (casilla == null ? "home" : "square " + casilla.numero));
		}
	}
}
