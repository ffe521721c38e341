// The start: the host's part for the game's scripts. It builds the scenes, runs frames of 1/60 s,
// turns typed commands into taps, triggers, tilt and keys, and prints what the screen shows.
// PlayerPrefs are kept in playerprefs.txt in the working folder, as a phone keeps them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Relative to the working folder. It is read once at start and written after every known
	/// command and at exit.
	/// </summary>
	const string Guardado = "playerprefs.txt";

	static void Main()
	{
		// Loaded before the launch, so the game's scripts read the saved values as the scene
		// starts.
		if (File.Exists(Guardado)) PlayerPrefs.Load(Guardado);
		Escenas.Iniciar();
		// The loading scene gives way to the game scene after half a second. Pantalla reads
		// Escenas.juego, which stays null until then.
		Escenas.Correr(2.5f);
		Pantalla();
		// The loop ends at end of input or once the game has asked to quit.
		for (string linea; !Engine.quit && (linea = Console.ReadLine()) != null;)
		{
			// Extra spaces give no empty words. An empty line gives no words, so FirstOrDefault is
			// null and Orden reports it unknown.
			if (!Orden(linea.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
			{
				Console.WriteLine("Unknown command: " + linea + " (drop, slot [N], edge [N], tap NAME, tilt X Z, wait S, esc)");
				continue;
			}
			PlayerPrefs.Save(Guardado);
			if (Engine.quit) Console.WriteLine("The game quits.");
			else Pantalla();
		}
		PlayerPrefs.Save(Guardado);
	}

	/// <summary>Runs one command, then half a second of frames (S seconds for wait); false when unknown.</summary>
	static bool Orden(string[] w)
	{
		// Every command except esc is followed by half a second of frames; wait replaces that time
		// with its own.
		float x = 0, z = 0, segundos = 0.5f;
		string n = w.Length > 1 ? w[1] : null;
		switch (w.FirstOrDefault())
		{
			case "drop":
				Escenas.Tocar("drop");
				break;
			case "slot":
			case "edge":
				// N is optional, but when given it must be 2 to 15, the numbers that prize pieces
				// use as tags. "slot 5" sends prize 5, "slot 1" is refused, and no N sends a coin.
				if (n != null && !(int.TryParse(n, out int pieza) && pieza >= 2 && pieza < 16)) return false;
				// Escenas.borde holds the last edge built, "Edge left".
				Escenas.Entrar(w[0] == "slot" ? Escenas.ranura : Escenas.borde, n ?? "moneda");
				break;
			case "tap":
				// A tap on a name that is not on screen counts as unknown, so the command is
				// echoed back.
				if (n == null || !Escenas.Tocar(n)) return false;
				break;
			case "tilt":
				if (w.Length != 3 || !Numero(n, out x) || !Numero(w[2], out z)) return false;
				Input.acceleration = new Vector3(x, 0, z);
				break;
			case "wait":
				if (!Numero(n, out segundos)) return false;
				break;
			case "esc":
				// One frame only: the engine clears keyDown at the end of each frame.
				Engine.keyDown = KeyCode.Escape;
				Engine.Frame(1 / 60f);
				return true;
			default:
				return false;
		}
		Escenas.Correr(segundos);
		return true;
	}

	static bool Numero(string s, out float f)
	{
		// Invariant culture, so "0.5" parses the same in any locale.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	static bool Ve(Transform t)
	{
		return t.gameObject.activeInHierarchy;
	}

	static void Pantalla()
	{
		principal p = Escenas.juego;
		// The shop is checked first, then the prizes screen, then home.
		string pantalla = Ve(p.shop) ? "shop" : Ve(p.menu_prizes) ? "prizes" : Ve(p.ui_home) ? "home" : "none";
		Console.WriteLine($"== {Time.time:0.00}s  Coins {p.ui_monedas.text}  Level {p.ui_level.text}  {p.ui_score.text} (bar {p.ui_barra.localScale.z:0.00})  {p.ui_score2.text}");
		Console.WriteLine($"Screen: {pantalla}  Store: \"{p.ui_error.text.Replace('\n', ' ')}\" buy buttons {(Ve(p.ui_bottienda) ? "shown" : "hidden")}"
			+ (Ve(p.ui_taphere) ? "  [TAP HERE]" : "") + (Ve(p.rate) ? "  Rate us? [rate] [later]" : ""));
		Console.WriteLine($"Sound {(AudioListener.volume == 1 ? "on" : "off")} (button alpha {p.son_mat.color.a})  {(Time.timeScale == 0 ? "Paused" : "Playing")}  Ads {(Escenas.anuncios.banner ? "on" : "off")}"
			+ (Engine.openedUrl != null ? "  Opened " + Engine.openedUrl : ""));
		// Cleared after printing, so each opened URL shows once.
		Engine.openedUrl = null;
		Vector3 e = Escenas.tablero.transform.localRotation.eulerAngles;
		Console.WriteLine($"Board tilt {e.x:0.0}, {e.y:0.0}{(Escenas.tablero.GetComponent<Animation>().isPlaying ? " shaking" : "")}  Reels "
			+ string.Join(" ", p.slot.Select(m => m.mainTexture == p.smat[1] ? "~" : "" + Math.Round(m.mainTextureOffset.y / 0.0625) % 16))
			+ $"  Buttons left x {Escenas.izquierda.transform.position.x:0.00}, right x {Escenas.derecha.transform.position.x:0.00}");
		// Coins and prize pieces carry tags; bombs and explosions are untagged, so they are picked
		// by name.
		var piezas = Engine.objects.Where(g => g.activeInHierarchy && (g.tag != "Untagged" || g.name.StartsWith("Bomb") || g.name.StartsWith("Explosion")));
		Console.WriteLine("Board: " + string.Join(", ", piezas.GroupBy(Pieza).Select(g => g.Count() + " " + g.Key)));
		Console.WriteLine("Prizes: " + string.Join(" ", Enumerable.Range(1, 15).Where(i => p.prizes_num[i] > 0).Select(i => "#" + i + " x" + p.prizes_num[i]))
			+ (Ve(p.menu_prizes) ? "  On screen: " + string.Join(" ", Enumerable.Range(1, 15).Where(i => Ve(p.fisicos_prizes[i])).Select(i => "#" + i + " " + p.fisicos_prizes[i].Find("q1").gameObject.GetComponent<TextMesh>().text)) : ""));
		GameObject fps = Engine.objects.FirstOrDefault(g => g.name == "FPS Display" && g.activeInHierarchy);
		Console.WriteLine("FPS: " + string.Join(" ", GUI.labels.Select(l => l.Key + " " + Color(l.Value.normal.textColor))) + " | " + (fps ? fps.guiText.text : ""));
	}

	static string Pieza(GameObject g)
	{
		Rigidbody r = g.GetComponent<Rigidbody>();
		string nombre = g.tag == "moneda" ? "coin" : g.tag != "Untagged" ? "prize " + g.tag : g.name.StartsWith("Bomb") ? "bomb" : "explosion";
		// "(pushed)" marks any body with velocity, which here comes only from an explosion.
		return nombre + (r && r.velocity.magnitude > 0 ? " (pushed)" : "");
	}

	static string Color(Color c)
	{
		// The order matters: red (1, 0, 0) has r == 1 but is caught by g == 0 first, and yellow
		// (1, 0.92, 0.016) reaches the r check.
		return c.a == 0 ? "(hidden)" : c.g == 0 ? "(red)" : c.r == 1 ? "(yellow)" : "(green)";
	}
}
