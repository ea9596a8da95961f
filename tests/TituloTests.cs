using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 to 8: the boot and the title.
/// </summary>
public class TituloTests : Ayuda
{
	/// <summary>
	/// Looked up on every read, so after a second Consola.Iniciar() it returns the MainMenu present
	/// at that moment rather than a reference kept from an earlier load.
	/// </summary>
	static MainMenu Menu { get { return GameObject.Find("MainMenu").GetComponent<MainMenu>(); } }

	[Theory]
	[InlineData("ca-ES", 1080, "es", 1)]
	[InlineData("en-GB", 768, "en", 0)]
	public void Boot_sets_language_and_quality_then_loads_the_title(string cultura, int alto, string idioma, int calidad)
	{
		CultureInfo.CurrentUICulture = new CultureInfo(cultura);
		Screen.height = alto;
		// Forced to 0 first, so the level asserted below can only come from the boot.
		QualitySettings.SetQualityLevel(0);
		Consola.Iniciar();
		// Carriage returns are stripped so the scene log matches on either line-ending style.
		Assert.Contains("[scene] Loader\n[scene] Initializer\n", Salida.Replace("\r", ""));
		Assert.Equal("Title", Engine.SceneName);
		Assert.Equal(idioma, Global.GetIdioma());
		Assert.Equal(calidad, QualitySettings.GetQualityLevel());
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void Title_buttons_move_the_panels_with_page_sounds_and_Escape_quits()
	{
		Consola.Iniciar();
		var contenedor = GameObject.Find("Contenedor").transform;
		Cmd("tap NewGame", "wait 5");
		// Positions are compared within ±0.1 because they are floats read after the 5-second wait.
		Assert.InRange(contenedor.position.x, -481.03f - 0.1f, -481.03f + 0.1f);
		Assert.Contains("[sound] page2", Salida);
		Cmd("tap Back", "wait 5");
		Assert.InRange(contenedor.position.x, -175.64f - 0.1f, -175.64f + 0.1f);
		Assert.Contains("[sound] page3", Salida);
		Cmd("tap Info", "wait 5");
		Assert.InRange(contenedor.position.x, 131.5f - 0.1f, 131.5f + 0.1f);
		Assert.Contains("[sound] page1", Salida);
		Cmd("key Escape");
		Assert.True(Engine.quit);
	}

	[Theory]
	[InlineData("en-US", "ENG_newGame", "ENG_OCA_ANDROID", "Player", "[review prompt] Like Parchis HD?")]
	[InlineData("es-ES", "", "ESP_OCA_ANDROID", "Jugador", "[review prompt] ¿Te gusta Parchis HD?")]
	public void Title_speaks_the_system_language(string cultura, string nuevo, string oca, string jugador, string resena)
	{
		CultureInfo.CurrentUICulture = new CultureInfo(cultura);
		Consola.Iniciar();
		Assert.Equal(nuevo, GameObject.Find("NewGame").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(oca, GameObject.Find("Oca").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(jugador, Menu.ToogleYellow.stateLabels[0]);
		Assert.Contains(resena, Salida);
	}

	[Fact]
	public void Options_have_defaults_are_saved_on_start_and_come_back_on_the_next_title()
	{
		Consola.Iniciar();
		// Defaults in red, green, yellow, blue order.
		Assert.Equal(new[] { 1, 2, 0, 2 }, new[] { Menu.ToogleRed, Menu.ToogleGreen, Menu.ToogleYellow, Menu.ToogleBlue }.Select(t => t.StateNum));
		Assert.False(Menu.laX.activeSelf);
		Cmd("tap DosDados", "tap seisCuenta7", "tap JugadorVerde", "tap DadoAzulItem 5", "wait 0.1");
		Assert.True(Menu.laX.activeSelf);
		Cmd("tap start");
		// Tapping JugadorVerde took green from its default 2 to 0; the others keep their defaults.
		Assert.Equal(new[] { 1, 0, 0, 2 }, EasySave.loadIntArray("TipoDeJugador"));
		Assert.Equal(new[] { 0, 0, 0, 5 }, EasySave.loadIntArray("TipoDeDado"));
		Assert.Equal(1, EasySave.loadInt("SuperParchis"));
		Assert.Equal(1, EasySave.loadInt("seisCuenta7"));
		Assert.Equal(0, EasySave.loadInt("JuegoPorEquipos"));

		Consola.Iniciar();
		Cmd("wait 0.2");
		Assert.Equal(1, Menu.superParchis.StateNum);
		Assert.Equal(1, Menu.seisCuenta7.StateNum);
		Assert.Equal(0, Menu.PuentesMulticolor.StateNum);
		Assert.Equal(0, Menu.ToogleGreen.StateNum);
		// Saved blue dice 5 comes back as scroll position 5/7 ≈ 0.714, checked to 3 decimals.
		Assert.Equal(5f / 7, Menu.ScrollBlue.ScrollPosition, 3);
		Assert.True(Menu.laX.activeSelf);
	}

	[Fact]
	public void Start_alerts_on_the_first_failing_check_else_waits_for_the_ad_and_loads_the_match()
	{
		Consola.Iniciar();
		Cmd("tap JugadorAmarillo", "tap start", "answer Ok");
		Assert.Contains("[alert] Info / Min. 1 human player. [Ok]", Salida);
		Cmd("tap JugadorRojo", "tap JugadorRojo", "tap JugadorAmarillo", "tap start", "answer Ok");
		Assert.Contains("[alert] Info / Min. 2 players required [Ok]", Salida);
		Cmd("tap JugadorAmarillo", "tap JuegoPorEquipos", "tap start", "answer Ok");
		Assert.Contains("[alert] Info / Team mode requires 4 players [Ok]", Salida);
		// None of the three rejected starts wrote the options.
		Assert.False(EasySave.fileExists("TipoDeJugador"));

		Cmd("tap JuegoPorEquipos", "tap start", "wait 1.5");
		Assert.False(EasySave.loadBool("PartidaGuardada"));
		Assert.Equal(new[] { 0, 2, 0, 2 }, EasySave.loadIntArray("TipoDeJugador"));
		// The countdown starts at 25. After 1.5 + 24 = 25.5 s the title is still shown, and the
		// match loads by 27 s.
		Assert.Equal("Waiting Ads... (25)", Menu.enterText.text);
		Cmd("wait 24");
		Assert.Equal("Title", Engine.SceneName);
		Cmd("wait 1.5");
		Assert.Equal("TestDice", Engine.SceneName);
	}

	[Fact]
	public void Continue_shows_with_a_saved_match_and_resumes_its_tokens_and_turn()
	{
		Partida(new[] { 0, 2, 0, 2 }, "", new[,] { { 39, 0, 0, 0 }, { 0, 0, 0, 0 }, { 5, 0, 0, 0 }, { 0, 0, 0, 0 } });
		Tirar(3);
		// The red token on 39 moves 3, so 42 is expected after resuming.
		Cmd("tap FichaRoja 0", "wait 3", "key Escape", "answer Yes", "wait 0.5");
		Assert.Equal("Title", Engine.SceneName);
		Assert.True(Menu.continueTitleButton.activeSelf);

		// The 27 seconds cover the same ad countdown as a new match.
		Cmd("tap Continue", "wait 27", "wait 3");
		Assert.Equal("TestDice", Engine.SceneName);
		Assert.Equal(42, Casilla(0, 0));
		Assert.Equal(5, Casilla(2, 0));
		Assert.Equal(0, Casilla(2, 1));
		Assert.Equal(2, Privado.Leer<int>(Control, "TurnoJugador"));
	}

	[Theory]
	[InlineData("en-US", "[alert] American Edition Rules", "[web view] http://en.wikipedia.org/wiki/Parchis")]
	[InlineData("es-ES", "[alert] Reglas Superparchis", "[web view] http://es.wikipedia.org/wiki/Parchis")]
	public void Title_extras_rules_alert_wikipedia_and_the_oca_button_closed_for_good(string cultura, string reglas, string wiki)
	{
		CultureInfo.CurrentUICulture = new CultureInfo(cultura);
		Consola.Iniciar();
		Cmd("tap InfoDosDados", "answer Ok", "tap Wikipedia", "tap Oca");
		Assert.Contains(reglas, Salida);
		Assert.Contains(wiki, Salida);
		Assert.Contains("[open url] https://play.google.com/store/apps/details?id=com.calronia.ocaFree", Salida);
		Cmd("tap OcaClose");
		// Still absent after a fresh boot, so closing it persists.
		Assert.Null(GameObject.Find("Oca"));
		Consola.Iniciar();
		Assert.Null(GameObject.Find("Oca"));
	}

	[Fact]
	public void Title_tiles_form_a_grid_of_coloured_labelled_squares()
	{
		Consola.Iniciar();
		var tiles = Engine.ActiveObjects().Where(g => g.name == "ROOT(Clone)").Select(g => g.GetComponent<PackedSprite>()).ToList();
		Assert.Equal(new[] { Color.red, Color.grey, Color.blue, Color.green }, tiles.Select(t => t.color));
		Assert.Equal(new[] { "New game", "Continue", "Credits", "Rankigs" },
			tiles.Select(t => t.transform.GetChild(0).GetComponent<SpriteText>().Text));
		// -12 + 6 + 0.5 = -5.5.
		Assert.Equal(-12 + 6 + 0.5f, tiles[1].transform.position.x, 3);
		// 4 - 5 - 0.5 = -1.5.
		Assert.Equal(4 - 5 - 0.5f, tiles[2].transform.position.y, 3);
		Assert.Equal(6, tiles[3].width);
	}
}
