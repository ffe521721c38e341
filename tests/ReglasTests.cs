/*
 * Checks coin drops, timed refill and reel spins by seeding PlayerPrefs, calling Lanzar, then
 * asserting on HUD texts, live object counts or reel texture offsets.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JuegoTests;

/// <summary>The rules the game rests on, where no test in JuegoTests takes their path.</summary>
public class ReglasTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with empty PlayerPrefs.
	/// </summary>
	public ReglasTests() { PlayerPrefs.DeleteAll(); }

	[Fact]
	public void No_drop_without_coins_and_the_slot_ignores_untagged_colliders()
	{
		Lanzar();
		PlayerPrefs.SetInt("coins", 0);
		Lanzar();
		Escenas.Tocar("drop");
		// A collider on a fresh "Stone" object carries no tag, so the slot must not count it.
		Engine.Send(Escenas.ranura, "OnTriggerEnter", new GameObject("Stone", typeof(Collider)).GetComponent<Collider>());
		Assert.Equal(new[] { "0", "1", "0/100" }, Hud());
		Assert.Equal(0, Vivos("moneda"));
		Assert.Equal(1, Vivos("Glow(Clone)"));
	}

	[Fact]
	public void Refill_needs_under_25_coins_and_its_time_and_no_prompt_once_rated()
	{
		Lanzar();
		// Each case is the coins, whether the stored time is two hours back, the rate flag and the
		// expected coins; only 10 coins with time passed expects 15.
		foreach (var (monedas, pasado, rate, despues) in new[] { (10, false, 0, "10"), (25, true, 0, "25"), (10, true, 1, "15") })
		{
			PlayerPrefs.SetInt("coins", monedas);
			PlayerPrefs.SetInt("rate", rate);
			if (pasado) PlayerPrefs.SetString("tiempo", System.DateTime.Now.AddHours(-2).ToString(System.Globalization.CultureInfo.InvariantCulture));
			Lanzar();
			Escenas.Correr(2);
			Assert.Equal(despues, P.ui_monedas.text);
			Assert.False(Ve(P.rate));
		}
	}

	[Fact]
	public void One_spin_at_a_time_lands_on_whole_symbols_and_pays_only_three_of_a_kind()
	{
		Lanzar(3);
		int brillos = Vivos("Glow(Clone)");
		Escenas.Entrar(Escenas.ranura, "moneda");
		Assert.Equal(brillos + 1, Vivos("Glow(Clone)"));
		Escenas.Correr(6);
		// Offsets are divided by 0.0625, so a whole result means the reel stopped on a whole
		// symbol step.
		Assert.Equal(new[] { 4f, 11f, 13f }, P.slot.Select(m => m.mainTextureOffset.y / 0.0625f));
		Assert.DoesNotContain(Engine.objects, g => g.name.EndsWith("(Clone)"));
		Escenas.Entrar(Escenas.ranura, "moneda");
		Escenas.Correr(6.5f);
		Assert.Equal(new[] { 7f, 7f, 7f }, P.slot.Select(m => m.mainTextureOffset.y / 0.0625f));
		Assert.Equal(1, Vivos("7"));
	}
}
