using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game does, through the example's scene building.</summary>
public class JuegoTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this clears the saved state before every test.
	/// </summary>
	public JuegoTests() { PlayerPrefs.DeleteAll(); }

	/// <summary>
	/// The game script of the latest launch; each Lanzar builds a new one, so a reference taken
	/// before a launch goes stale.
	/// </summary>
	internal static principal P { get { return Escenas.juego; } }

	/// <summary>A launch, 2.5 s in; with seed 12 the first two spins lose.</summary>
	internal static void Lanzar(int semilla = 12)
	{
		// The seed goes in before the scene is built, so the reels' results repeat from run to
		// run.
		Random.InitState(semilla);
		Escenas.Iniciar();
		Escenas.Correr(2.5f);
	}

	/// <summary>
	/// Matches a tag or a name, so it counts coins ("moneda"), prize numbers, or clones by name
	/// such as "Glow(Clone)".
	/// </summary>
	internal static int Vivos(string nombre) { return Engine.objects.Count(g => (g.tag == nombre || g.name == nombre) && g.activeInHierarchy); }
	internal static bool Ve(Transform t) { return t.gameObject.activeInHierarchy; }
	internal static string[] Hud() { return new[] { P.ui_monedas.text, P.ui_level.text, P.ui_score.text }; }

	/// <summary>The next launch finds 10 coins and a refill time long past.</summary>
	internal static void Pobre()
	{
		PlayerPrefs.SetInt("coins", 10);
		// Written in the invariant culture, as the game's saved time is parsed back in the
		// free-coins test.
		PlayerPrefs.SetString("tiempo", System.DateTime.Now.AddHours(-2).ToString(CultureInfo.InvariantCulture));
	}

	[Fact]
	public void Launch_seeds_then_loads_the_saved_state_fades_in_and_spins()
	{
		Lanzar();
		// Empty prefs give the starting values: 100 coins, level 1 and a score of 0 out of 100.
		Assert.Equal(new[] { "100", "1", "0/100" }, Hud());
		Assert.Equal(1, PlayerPrefs.GetInt("sonido"));
		Assert.False(Ve(P.ui_fade));
		Escenas.Correr(1);
		Assert.Equal(P.smat[1], P.slot[0].mainTexture);
		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetInt("score", 350);
		Lanzar();
		Assert.Equal(new[] { "100", "3", "50/300" }, Hud());
		// The bar's z scale is the shown fraction: 50/300 is about 0.1667.
		Assert.Equal(50 / 300f, P.ui_barra.localScale.z, 4);
		// A time saved in one locale, a launch in another.
		var antes = CultureInfo.CurrentCulture;
		// The saved time uses a US-style format, which a German culture reads differently; the
		// launch must still finish its fade. The finally block restores the culture for the other
		// tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			PlayerPrefs.SetString("tiempo", "12/31/2020 7:00:00 PM");
			Lanzar();
			Assert.False(Ve(P.ui_fade));
		}
		finally { CultureInfo.CurrentCulture = antes; }
	}

	[Fact]
	public void Drop_spends_a_saved_coin_spawns_it_and_ends_the_tutorial()
	{
		Lanzar();
		Escenas.Tocar("drop");
		// One of the 100 saved coins is spent, and the tutorial flag is saved as finished.
		Assert.Equal(99, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
		Assert.Equal(1, Vivos("moneda"));
	}

	[Fact]
	public void Coin_in_the_slot_pays_scores_and_levels_up_at_100()
	{
		Lanzar();
		PlayerPrefs.SetInt("score", 99);
		Lanzar();
		int brillos = Vivos("Glow(Clone)");
		Escenas.Entrar(Escenas.ranura, "moneda");
		// With a score of 99, one coin reaches 100, giving level 2 with an empty bar out of 200;
		// that coin also pays one coin (100 to 101).
		Assert.Equal(new[] { "101", "2", "0/200" }, Hud());
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(brillos + 1, Vivos("Glow(Clone)"));
		// The coin is gone within 0.4 s of entering the slot.
		Escenas.Correr(0.4f);
		Assert.Equal(0, Vivos("moneda"));
	}

	[Fact]
	public void Prize_piece_in_the_slot_is_counted_saved_and_scored()
	{
		Lanzar();
		Escenas.Entrar(Escenas.ranura, "5");
		Assert.Equal(1, PlayerPrefs.GetInt("prize5"));
		Assert.Equal("Score: 15", P.ui_score2.text);
		Escenas.Correr(0.4f);
		Assert.Equal(0, Vivos("5"));
	}

	[Fact]
	public void Off_the_edge_a_coin_goes_at_once_a_piece_after_0_3_s()
	{
		Lanzar();
		Escenas.Entrar(Escenas.borde, "moneda");
		Escenas.Entrar(Escenas.borde, "7");
		// At 0.2 s the coin is already gone but the prize piece remains; by 0.4 s, past its 0.3 s
		// delay, that piece is gone too.
		Escenas.Correr(0.2f);
		Assert.Equal(new[] { 0, 1 }, new[] { Vivos("moneda"), Vivos("7") });
		Escenas.Correr(0.2f);
		Assert.Equal(0, Vivos("7"));
	}

	[Fact]
	public void Slot_spin_stops_right_to_left_and_three_bombs_drop_the_bomb_and_shake()
	{
		// Seed 1 gives three bombs. 2.5 s later the right reel has stopped while the other two
		// still spin.
		Lanzar(1);
		Escenas.Correr(2.5f);
		Assert.Equal(new[] { P.smat[1], P.smat[1], P.smat[0] }, P.slot.Select(m => m.mainTexture));
		Escenas.Correr(3.5f);
		// An offset of 0.0625 is symbol 1 on every reel (by Program's mapping), and index 1 of
		// prizes is the bomb.
		Assert.All(P.slot, m => Assert.Equal(0.0625f, m.mainTextureOffset.y));
		Assert.Equal(1, Vivos("Bomb(Clone)"));
		Assert.True(P.tanque.animation.isPlaying);
		Escenas.Correr(1.7f);
		Assert.True(Escenas.tablero.GetComponent<Animation>().isPlaying);
		Assert.Equal(P.sonidos[3], P.audio.clip);
	}

	[Fact]
	public void Bomb_explodes_after_2_s_pushing_bodies_within_14_units_away()
	{
		Lanzar();
		// One body 5 units from the bomb and one 15 units away, past the 14-unit reach.
		Rigidbody cerca = ((Transform)Object.Instantiate(P.prizes[3], new Vector3(5, 0, 0), Quaternion.identity)).rigidbody;
		Rigidbody lejos = ((Transform)Object.Instantiate(P.prizes[4], new Vector3(15, 0, 0), Quaternion.identity)).rigidbody;
		Object.Instantiate(P.prizes[1], new Vector3(0, 0, 0), Quaternion.identity);
		// At 1.9 s the bomb has not gone off; by 2.1 s it has pushed the near body in +x, away
		// from it.
		Escenas.Correr(1.9f);
		Assert.Equal(0f, cerca.velocity.x);
		Escenas.Correr(0.2f);
		Assert.True(cerca.velocity.x > 0);
		Assert.Equal(0f, lejos.velocity.magnitude);
		Assert.Equal(new[] { 0, 1 }, new[] { Vivos("Bomb(Clone)"), Vivos("Explosion(Clone)") });
	}

	[Fact]
	public void Free_coins_under_25_once_the_time_has_come_saved_with_the_rating_prompt()
	{
		Lanzar();
		Pobre();
		Lanzar();
		// The free coins take 10 up to 15, and the refill time is saved again as the present.
		Assert.Equal("15", P.ui_monedas.text);
		Assert.True(System.DateTime.Parse(PlayerPrefs.GetString("tiempo"), CultureInfo.InvariantCulture) > System.DateTime.Now.AddMinutes(-1));
		Assert.True(Ve(P.rate));
	}

	[Fact]
	public void Rating_prompt_rate_now_opens_the_store_page_later_just_hides()
	{
		// "later" runs first, so the URL that remains is the one from "rate".
		foreach (string boton in new[] { "later", "rate" })
		{
			Lanzar();
			Pobre();
			Lanzar();
			Escenas.Tocar(boton);
			Escenas.Correr(0.5f);
			Assert.False(Ve(P.rate));
		}
		Assert.Equal("market://details?id=com.coinpusher", Engine.openedUrl);
		Assert.Equal(1, PlayerPrefs.GetInt("rate"));
	}

	[Fact]
	public void Sound_button_toggles_saves_sets_the_volume_and_dims()
	{
		Lanzar();
		Escenas.Tocar("sound");
		// Muting sets the listener volume to 0 and the button's alpha to 0.5; unmuting restores
		// both to 1.
		Assert.Equal(new[] { 0f, 0.5f }, new[] { AudioListener.volume, P.son_mat.color.a });
		Assert.Equal(0, PlayerPrefs.GetInt("sonido"));
		Escenas.Correr(0.5f);
		Escenas.Tocar("sound");
		Assert.Equal(new[] { 1f, 1f }, new[] { AudioListener.volume, P.son_mat.color.a });
	}

	[Fact]
	public void Screens_home_shop_and_prizes_with_each_collected_prize_count()
	{
		Lanzar();
		Escenas.Entrar(Escenas.ranura, "3");
		foreach (string boton in new[] { "shop", "home", "prizes" })
		{
			Escenas.Tocar(boton);
			Escenas.Correr(0.5f);
		}
		Assert.Equal(new[] { false, false, true }, new[] { P.ui_home, P.shop, P.menu_prizes }.Select(Ve));
		Assert.Equal("1", P.fisicos_prizes[3].Find("q1").gameObject.GetComponent<TextMesh>().text);
		// Index 0 of fisicos_prizes is never set, so f guards the null. Only prize 3, the one
		// collected, shows.
		Assert.Single(P.fisicos_prizes, f => f && Ve(f));
	}

	[Fact]
	public void Store_answers_unpaid_a_paid_buy_gives_coins_and_removes_ads_no_store_says_so()
	{
		Lanzar();
		foreach (string boton in new[] { "shop", "buy1", "home", "shop" })
		{
			Escenas.Tocar(boton);
			Escenas.Correr(0.5f);
			if (boton == "buy1") Assert.Equal("Purchase failed\nThe payment was not made", P.ui_error.text);
		}
		Assert.Equal("100", P.ui_monedas.text);
		Assert.True(Ve(P.ui_bottienda));
		// With pagado set, buy1 buys coins_500: 100 + 500 = 600 coins. A paid purchase also turns
		// the ads off, and a relaunch keeps them off.
		Escenas.tienda.pagado = true;
		Escenas.Tocar("buy1");
		Escenas.Correr(0.1f);
		Assert.Equal("600", P.ui_monedas.text);
		Assert.False(Escenas.anuncios.banner);
		Escenas.Correr(0.5f);
		Assert.Equal("Thank You!!!", P.ui_error.text);
		Escenas.Correr(1.8f);
		Assert.True(Ve(P.ui_home));
		Lanzar();
		Assert.False(Escenas.anuncios.banner);
		// conTienda goes back to true right after this launch, so this scene has no store but
		// later launches do.
		Escenas.conTienda = false;
		Lanzar();
		Escenas.conTienda = true;
		Escenas.Tocar("shop");
		Escenas.Correr(0.5f);
		Assert.Equal("The Store is not available\nCheck your internet connection", P.ui_error.text);
		Assert.False(Ve(P.ui_bottienda));
	}

	[Fact]
	public void Tutorial_hint_blinks_every_half_second_until_the_first_drop()
	{
		Lanzar();
		bool antes = Ve(P.ui_taphere);
		Escenas.Correr(0.5f);
		// The hint's visibility flips within half a second.
		Assert.NotEqual(antes, Ve(P.ui_taphere));
		Escenas.Tocar("drop");
		Escenas.Correr(1);
		Assert.False(Ve(P.ui_taphere));
	}

	[Fact]
	public void Tilt_steers_the_board_and_Escape_quits()
	{
		Lanzar();
		Input.acceleration = new Vector3(1, 0, -1);
		Escenas.Correr(2);
		// A tilt of (1, 0, -1) held for 2 s moves the board from 28 to 21 on x and from 270 to 277
		// on y.
		Assert.Equal(21f, Escenas.tablero.transform.localRotation.eulerAngles.x, 0.1f);
		Assert.Equal(277f, Escenas.tablero.transform.localRotation.eulerAngles.y, 0.1f);
		Engine.keyDown = KeyCode.Escape;
		// One frame is enough; the engine clears keyDown at the end of each frame.
		Engine.Frame(1 / 60f);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Pause_button_swaps_its_texture_and_stops_the_game()
	{
		Lanzar();
		PauseUnpause pausa = Engine.objects.First(g => g.name == "pause").GetComponent<PauseUnpause>();
		Escenas.Tocar("pause");
		Assert.Equal(pausa.unpauseTex, pausa.targetGui.texture);
		float t = Time.time;
		Escenas.Correr(1);
		// While paused, timeScale is 0, so frames add no game time.
		Assert.Equal(t, Time.time);
		Escenas.Tocar("pause");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FSPDisplay_colours_by_fps_and_hides_while_paused()
	{
		Lanzar();
		// Frames of 1/60 s read as 60.0 fps and 16.7 ms.
		Assert.Equal("60.0 fps (16.7 ms)", GUI.labels[0].Key);
		// Frames of 0.05 s (20 fps) give yellow, 0.2 s (5 fps) red, and 0.01 s (100 fps) green.
		// Each step runs 60 frames before the check.
		foreach (var paso in new[] { (0.05f, new Color(1, 0.92f, 0.016f, 1)), (0.2f, new Color(1, 0, 0, 1)), (0.01f, new Color(0, 1, 0, 1)) })
		{
			for (int i = 0; i < 60; i++) Engine.Frame(paso.Item1);
			Assert.Equal(paso.Item2, GUI.labels[0].Value.normal.textColor);
		}
		Time.timeScale = 0;
		Engine.Frame(0.2f);
		// While paused, the label's colour has alpha 0: hidden.
		Assert.Equal(0, GUI.labels[0].Value.normal.textColor.a);
	}

	[Fact]
	public void ShowFps_shows_once_a_real_second_and_its_object_goes_when_disabled()
	{
		Lanzar();
		Escenas.Correr(0.1f);
		GameObject fps = Engine.objects.Single(g => g.name == "FPS Display");
		Assert.Equal("16.7ms 60.00FPS", fps.guiText.text);
		Engine.objects.Single(g => g.name == "Show FPS").GetComponent<ShowFps>().enabled = false;
		// Disabling the script calls its OnDisable, which removes the display object, so the
		// object tests false.
		Assert.False(fps);
	}

	[Fact]
	public void Gui_align_moves_the_button_groups_out_with_the_aspect()
	{
		// The aspect is read at launch, so the width is put back at once, since Screen is shared
		// with the other tests.
		Screen.width = 960;
		Lanzar();
		Screen.width = 720;
		Assert.Equal(-0.95f, Escenas.izquierda.transform.position.x, 4);
		Assert.Equal(0.95f, Escenas.derecha.transform.position.x, 4);
	}

	[Fact]
	public void Loading_loads_the_game_scene_after_half_a_second()
	{
		// At 0.45 s the loading scene still shows; by 0.55 s it is gone and the game scene is
		// built.
		Escenas.Iniciar();
		Escenas.Correr(0.45f);
		Assert.Null(Escenas.juego);
		Escenas.Correr(0.1f);
		Assert.Equal(0, Vivos("Loading"));
		Assert.NotNull(Escenas.juego);
	}
}
