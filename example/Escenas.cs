// The game's two scenes built in code, with the objects, components and field values that Unity's
// scene files and inspector would hold, and the host's input on them. Art and sounds are blank
// placeholders. The example and the tests both use it.
using System.Linq;
using UnityEngine;

public static class Escenas
{
	public static principal juego;
	public static GameObject tablero, caida, ranura, borde;
	public static gui_align izquierda, derecha;
	public static Billing tienda;
	public static Ads anuncios;
	/// <summary>False builds the game scene without the billing stand-in, as where a phone has no store.</summary>
	public static bool conTienda = true;

	/// <summary>A launch of the game: the loading scene first, as in the game's build.</summary>
	public static void Iniciar()
	{
		Engine.Reset();
		juego = null;
		Engine.loadScene = Construir;
		Construir("loading");
	}

	public static void Construir(string escena)
	{
		if (escena != "cp8")
		{
			Objeto("Loading", null, typeof(loading));
			return;
		}
		tablero = Objeto("Board", null, typeof(Animation));
		tablero.transform.localRotation = Quaternion.Euler(28, 270, 0);
		GameObject camara = Objeto("Main Camera", tablero, typeof(Camera), typeof(AudioSource));
		Transform mainc = camara.transform;
		principal p = juego = camara.AddComponent<principal>();
		p.latienda = new[] { "coins_100", "coins_500", "coins_1000", "coins_5000" };
		tienda = conTienda ? camara.AddComponent<Billing>() : null;
		if (tienda) tienda.productos = p.latienda;
		anuncios = camara.AddComponent<Ads>();
		p.son_mat = new Material();
		p.sonidos = Clips(9);
		p.brillo_azul = Prefab("Glow", typeof(Renderer)).transform;
		p.ui_fade = Objeto("Fade", null, typeof(Renderer)).transform;
		p.tanque = Objeto("Tank", null, typeof(AudioSource), typeof(Animation)).transform;
		p.smat = new[] { new Texture2D { name = "reel" }, new Texture2D { name = "reel spinning" } };
		p.slot = new[] { new Material(), new Material(), new Material() };

		GameObject home = Objeto("Home", null);
		p.ui_home = home.transform;
		p.ui_monedas = Texto("Coins", home);
		p.ui_level = Texto("Level", home);
		p.ui_score = Texto("Score", home);
		p.ui_score2 = Texto("Score total", home);
		p.ui_barra = Objeto("Bar", home).transform;
		p.ui_taphere = Objeto("Tap here", home).transform;
		GameObject izq = Objeto("Left buttons", home), der = Objeto("Right buttons", null);
		izquierda = izq.AddComponent<gui_align>();
		derecha = der.AddComponent<gui_align>();
		derecha.derecha = true;
		Boton("shop", izq, mainc, "gopshop");
		Boton("prizes", izq, mainc, "goprizes");
		GameObject sonido = Objeto("sound", der, typeof(Collider));
		UI_sonido s = sonido.AddComponent<UI_sonido>();
		s.mainc = mainc;
		s.q = Objeto("q", sonido).transform;
		s.m = "toggle_sonido";
		GameObject pausa = Objeto("pause", der, typeof(Collider), typeof(GUITexture));
		PauseUnpause pu = pausa.AddComponent<PauseUnpause>();
		pu.targetGui = pausa.GetComponent<GUITexture>();
		pu.pauseTex = new Texture2D { name = "pause" };
		pu.unpauseTex = new Texture2D { name = "play" };

		GameObject shop = Objeto("Shop", null);
		p.shop = shop.transform;
		p.ui_error = Texto("Store text", shop);
		GameObject compras = Objeto("Buy buttons", shop);
		p.ui_bottienda = compras.transform;
		for (int i = 0; i < 4; i++) Boton("buy" + i, compras, mainc, "comprar", i);
		Boton("home", shop, mainc, "gohome");

		GameObject menu = Objeto("Prizes", null);
		p.menu_prizes = menu.transform;
		Boton("home", menu, mainc, "gohome");
		p.prizes_num = new int[16];
		p.fisicos_prizes = new Transform[16];
		for (int i = 1; i < 16; i++)
		{
			GameObject f = Objeto("Prize " + i, menu);
			Texto("q1", f);
			p.fisicos_prizes[i] = f.transform;
		}

		GameObject rate = Objeto("Rate", null);
		p.rate = rate.transform;
		Boton("rate", rate, mainc, "ratenow");
		Boton("later", rate, mainc, "ratelater");

		GameObject moneda = Pieza("Coin", "moneda");
		p.prizes = new Transform[16];
		GameObject bolsa = Prefab("Coin bundle");
		for (int i = 0; i < 5; i++)
		{
			GameObject m = Objeto("Coin", bolsa, typeof(Collider), typeof(Rigidbody));
			m.tag = "moneda";
			m.transform.localPosition = new Vector3(0.3f * i, 0, 0);
		}
		p.prizes[0] = bolsa.transform;
		GameObject b = Prefab("Bomb");
		b.AddComponent<bomba>().explosion = Prefab("Explosion").transform;
		p.prizes[1] = b.transform;
		for (int i = 2; i < 16; i++) p.prizes[i] = Pieza("Prize " + i, "" + i).transform;

		caida = Objeto("drop", null, typeof(Collider));
		caida.transform.position = new Vector3(0, 6, 0);
		click c = caida.AddComponent<click>();
		c.mainc = mainc;
		c.coin = moneda;
		ranura = Objeto("Slot", null, typeof(Collider), typeof(AudioSource));
		kill_slot k = ranura.AddComponent<kill_slot>();
		k.mainc = mainc;
		k.sonidos = Clips(2);
		foreach (string lado in new[] { "Edge right", "Edge left" })
		{
			borde = Objeto(lado, null, typeof(Collider));
			borde.AddComponent<kill>().mainc = mainc;
		}
		Objeto("FPS", null).AddComponent<FSPDisplay>();
		Objeto("Show FPS", null).AddComponent<ShowFps>();
	}

	static GameObject Objeto(string nombre, GameObject padre, params System.Type[] tipos)
	{
		GameObject g = new GameObject(nombre, tipos);
		if (padre != null) g.transform.parent = padre.transform;
		return g;
	}

	static TextMesh Texto(string nombre, GameObject padre)
	{
		return Objeto(nombre, padre, typeof(TextMesh)).GetComponent<TextMesh>();
	}

	static GameObject Prefab(string nombre, params System.Type[] tipos)
	{
		GameObject g = Objeto(nombre, null, tipos);
		Engine.Template(g);
		return g;
	}

	static GameObject Pieza(string nombre, string tag)
	{
		GameObject g = Prefab(nombre, typeof(Collider), typeof(Rigidbody));
		g.tag = tag;
		return g;
	}

	static AudioClip[] Clips(int n)
	{
		return Enumerable.Range(0, n).Select(i => new AudioClip { name = "clip " + i }).ToArray();
	}

	/// <summary>A button with its highlight q; UI_Click sends m (with i when it is not negative).</summary>
	static void Boton(string nombre, GameObject padre, Transform mainc, string m, int i = -1)
	{
		GameObject b = Objeto(nombre, padre, typeof(Collider));
		UI_Click u = b.AddComponent<UI_Click>();
		u.mainc = mainc;
		u.q = Objeto("q", b).transform;
		u.m = m;
		u.i = i;
	}

	/// <summary>Frames of 1/60 s for these seconds of real time.</summary>
	public static void Correr(float segundos)
	{
		for (int i = 0; i < System.Math.Round(segundos * 60); i++) Engine.Frame(1 / 60f);
	}

	/// <summary>Presses and releases the first object of that name on the screen; false when none shows.</summary>
	public static bool Tocar(string nombre)
	{
		GameObject b = Engine.objects.FirstOrDefault(g => g.name == nombre && g.activeInHierarchy);
		if (b == null) return false;
		Engine.Send(b, "OnMouseDown");
		Engine.Frame(1 / 60f);
		Engine.Send(b, "OnMouseUp");
		return true;
	}

	/// <summary>The oldest coin ("moneda") or prize piece with that tag on the board enters the trigger;
	/// where the board holds none, one from its prefab, as the board's starting pieces.</summary>
	public static void Entrar(GameObject trigger, string tag)
	{
		GameObject g = Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		if (g == null)
		{
			Transform prefab = tag == "moneda" ? caida.GetComponent<click>().coin.transform : juego.prizes[int.Parse(tag)];
			g = ((Transform)Object.Instantiate(prefab, prefab.position, Quaternion.identity)).gameObject;
		}
		Engine.Send(trigger, "OnTriggerEnter", g.GetComponent<Collider>());
	}
}
