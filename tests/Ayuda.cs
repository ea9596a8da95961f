using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots its own run of the game, with its own save folder, seeded dice and English system.
/// </summary>
public abstract class Ayuda : IDisposable
{
	readonly StringWriter salida = new StringWriter();
	readonly string carpeta = Path.Combine(Path.GetTempPath(), "parchis-test-" + Guid.NewGuid().ToString("N"));

	protected Ayuda()
	{
		Application.persistentDataPath = carpeta;
		Engine.Out = salida;
		UnityEngine.Random.InitState(3);
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Screen.height = 768;
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Errors);
		if (Directory.Exists(carpeta)) Directory.Delete(carpeta, true);
	}

	protected string Salida { get { return salida.ToString(); } }

	protected void Cmd(params string[] lineas)
	{
		foreach (var l in lineas) Consola.Ejecutar(l);
	}

	protected static ControlGame Control { get { return GameObject.FindGameObjectWithTag("Script").GetComponent<ControlGame>(); } }

	protected static readonly string[] Colores = { "Roja", "Verde", "Amarilla", "Azul" };

	protected static Ficha Token(int jugador, int i)
	{
		return Consola.Buscar("Ficha" + Colores[jugador], i).GetComponent<Ficha>();
	}

	protected static int Casilla(int jugador, int i)
	{
		var c = Token(jugador, i).DevuelveCasilla();
		return c == null ? 0 : c.numero;
	}

	/// <summary>
	/// Writes the options as the title saves them (player types 0 human, 1 CPU, 2 none) and, when
	/// squares are given, a saved match (absolute square per player and token, 0 at home) with its
	/// turn; then loads the match and waits until the first throw is due.
	/// </summary>
	protected void Partida(int[] tipos, string opciones = "", int[,] casillas = null, int turno = 0)
	{
		Consola.Iniciar();
		EasySave.save(tipos, "TipoDeJugador");
		EasySave.save(new[] { 0, 1, 2, 3 }, "TipoDeDado");
		foreach (var o in new[] { "PuentesMulticolor", "SuperParchis", "PrimeraFichaFuera", "JuegoPorEquipos", "Autotirar", "seisCuenta7" })
		{
			EasySave.saveInt(opciones.Contains(o) ? 1 : 0, o);
		}
		EasySave.saveBool(casillas != null, "PartidaGuardada");
		if (casillas != null)
		{
			var posiciones = new int[16];
			for (int k = 0; k < 16; k++) posiciones[k] = casillas[k % 4, k / 4];
			EasySave.save(posiciones, "PosicionesCasillas");
			EasySave.save(Enumerable.Range(0, 16).Select(k => k % 4).ToArray(), "NumeroJugador");
			EasySave.saveInt(turno, "TurnoJugador");
		}
		Application.LoadLevel("TestDice");
		Cmd("wait 10");
	}

	/// <summary>
	/// The current player's house hands this roll over, as after a throw, and the moves play out.
	/// </summary>
	protected void Tirar(int numero, int numero2 = 0)
	{
		if (Global.GetDosDados()) Control.RecibirNumeroDeDadoDosDados(numero, numero2);
		else Control.RecibirNumeroDeDado(numero);
		Cmd("wait 3");
	}

	/// <summary>
	/// The texts of the active labels.
	/// </summary>
	protected static System.Collections.Generic.IEnumerable<string> Textos()
	{
		return Engine.ActiveObjects().Select(g => g.GetComponent<SpriteText>()).Where(t => t != null).Select(t => t.Text);
	}

	protected static bool Tocable(int jugador, int i)
	{
		return Token(jugador, i).GetComponent<Collider>().enabled;
	}

	protected void Mover(int jugador, int i)
	{
		Cmd("tap Ficha" + Colores[jugador] + " " + i, "wait 4");
	}

	protected static int Turno { get { return Privado.Leer<int>(Control, "TurnoJugador"); } }
}

public static class Privado
{
	public static T Leer<T>(object o, string campo)
	{
		return (T)o.GetType().GetField(campo, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
	}
}
