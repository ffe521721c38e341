/*
 * Runs the main game scene. It keeps a coin balance, a score, a level and per-prize counts in
 * PlayerPrefs, runs a three-reel slot machine drawn by scrolling texture offsets, adds coins on a
 * timer, and switches between the home, shop, prizes and rating panels. Start loads the saved
 * values, or seeds them on first launch, and then starts the first spin. mon_menos, mon_mas and
 * estock change coins, score and prizes and save them at once. daleslot picks the reel results and
 * sets the stop flags over time, and Update reads those flags each frame to spin, stop and bounce
 * the reels.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class principal : MonoBehaviour {
	public Material son_mat;
	public AudioClip[] sonidos;
	public Transform shop;
	public Transform brillo_azul;
	public TextMesh ui_error;
	public Transform ui_bottienda;
	public Transform ui_home;
	public Transform ui_fade;
	public TextMesh ui_monedas;
	public TextMesh ui_level;
	public TextMesh ui_score;
	public TextMesh ui_score2;
	public Transform ui_barra;
	public Transform ui_taphere;
	public Transform rate;
	
	public Transform menu_prizes;
	/// <summary>
	/// Prize counts use indices 1 to 15 to match the keys "prize1" to "prize15". Index 0 is never
	/// loaded or saved, so this array and fisicos_prizes need at least 16 entries.
	/// </summary>
	public int[] prizes_num;
	public Transform[] fisicos_prizes;
	
	/// <summary>
	/// Prize prefabs, indexed by the winning symbol from 0 to 15.
	/// </summary>
	public Transform[] prizes;
	public Transform tanque;
	
	public Texture2D[] smat;
	public Material[] slot;
	
	/// <summary>
	/// False while a spin is running, so a second call to daleslot during a spin only spawns the
	/// glow.
	/// </summary>
	bool puedo_slot = true;
	/// <summary>
	/// For each reel: rueda is the current texture offset, ruedalo means the reel is spinning, and
	/// para means a stop has been asked for.
	/// </summary>
	float rueda0, rueda1, rueda2;
	bool ruedalo0, ruedalo1, ruedalo2;
	bool para0, para1, para2;
	
	/// <summary>
	/// Target offsets for each reel, always whole multiples of 0.0625.
	/// </summary>
	float val0, val1, val2;
	int numparados;
	
	static public int monedas;
	int score = 0;
	int level = 1;
	/// <summary>
	/// Points needed to finish the current level, kept at level * 100.
	/// </summary>
	int next = 100;
	
	/// <summary>
	/// Both thresholds are in Time.time seconds and move forward by fixed steps.
	/// </summary>
	float nextRefillCheck = 2f;
	float nextBlinkTime = 0.5f;
	public bool sonido = true;
	
	System.DateTime tiempo;
	int brate;
	int tutorial;
	
	public string[] latienda;
	bool haytienda;
	
	
	
	IEnumerator Start() {
		
		rate.active = false;
		
		ui_fade.active = true;
		ui_home.active = true;
		ui_taphere.active = false;
		shop.active = false;
		
		yield return null;
		
		
		// GetInt returns 0 for a missing key, so the defaults below are written only on the first
		// launch.
		if (PlayerPrefs.GetInt("recien") == 0) {
			print ("aca");
			PlayerPrefs.SetInt("recien",1);
			
			PlayerPrefs.SetInt("tutorial",1);
			
			PlayerPrefs.SetInt("coins",100);
			PlayerPrefs.SetInt("score",0);
			PlayerPrefs.SetInt("level",1);
			PlayerPrefs.SetInt("sonido",1);
			PlayerPrefs.SetInt("noads",0);
			
			PlayerPrefs.SetString("tiempo", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
			PlayerPrefs.SetInt("rate", 0);
			
			for (int i=1; i<16; i++) PlayerPrefs.SetInt("prize" + i, 0);
		}
		
		// Written and parsed with the invariant culture, so a change of device locale cannot break
		// it. A time that doesn't parse (one saved in another culture) leaves the refill due.
		System.DateTime.TryParse(PlayerPrefs.GetString("tiempo"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tiempo);
		// The first refill is due one hour after the saved time.
		tiempo = tiempo.AddHours(1);
		brate = PlayerPrefs.GetInt("rate");
		
		sonido = PlayerPrefs.GetInt("sonido") == 1;
		
		monedas = PlayerPrefs.GetInt("coins");
		level = PlayerPrefs.GetInt("level");
		score = PlayerPrefs.GetInt("score");
		tutorial = PlayerPrefs.GetInt("tutorial");
		if (PlayerPrefs.GetInt("noads") == 1) SendMessage("noads");
		update_sonido();
		
		for (int i=1; i<16; i++) prizes_num[i] = PlayerPrefs.GetInt("prize" + i);
		
		next = level * 100;
		
		menu_prizes.active = true;
		
		// Shows every reel at the first symbol with the still texture.
		slot[0].mainTextureOffset = new Vector2(0,0);
		slot[1].mainTextureOffset = new Vector2(0,0);
		slot[2].mainTextureOffset = new Vector2(0,0);
		
		slot[0].mainTexture = smat[0];
		slot[1].mainTexture = smat[0];
		slot[2].mainTexture = smat[0];
		
		restart();
		actualiza_textos();
		actualiza_score();
		
		// Shows the prizes menu for half a second, then fades in, then starts a spin without any
		// input.
		yield return new WaitForSeconds(0.5f);
		
		menu_prizes.active = false;
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(fadeout());
		
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(daleslot());
	}
	
	
	public void toggle_sonido() {
		if (sonido == false) {
			sonido = true;
			PlayerPrefs.SetInt("sonido",1);
		} else {
			sonido = false;
			PlayerPrefs.SetInt("sonido",0);
		}
		update_sonido();
	}
	
	/// <summary>
	/// With sound off, the icon's alpha drops to 0.5 and all audio is muted through the global
	/// listener volume.
	/// </summary>
	public void update_sonido() {
		if (sonido == false) {
			Color b = son_mat.color;
			
			b.a = 0.5f;
			
			son_mat.color = b;
			
			AudioListener.volume = 0;
		} else {
			Color b = son_mat.color;
			
			b.a = 1;
			
			son_mat.color = b;
			
			AudioListener.volume = 1;
		}
	}
	
	/// <summary>
	/// Shows the given text in place of the buy button.
	/// </summary>
	public void mensaje(string cual) {
		print(cual);
		ui_error.text = cual;
		ui_bottienda.active = false;
	}
	
	
	
	public void activatienda() {
		haytienda = true;
		ui_bottienda.active = true;
		ui_error.text = string.Empty;
	}
	public void desactivatienda() {
		ui_bottienda.active = false;
		ui_error.text = "The Store is not available\nCheck your internet connection";
	}
	
	
	
	/// <summary>
	/// Every purchase turns ads off. Coins are added only when q matches one of the first four
	/// latienda entries: 100, 500, 1000 or 5000.
	/// </summary>
	public IEnumerator comprado(string q) {
		yield return null;
		
		PlayerPrefs.SetInt("noads",1);
		SendMessage("noads");
		
		if (q == latienda[0]) monedas += 100;
		if (q == latienda[1]) monedas += 500;
		if (q == latienda[2]) monedas += 1000;
		if (q == latienda[3]) monedas += 5000;
		
		actualiza_textos();
		
		ui_bottienda.active = false;
		
		yield return new WaitForSeconds(0.5f);
		ui_error.text = "Thank You!!!";
		
		yield return new WaitForSeconds(1.5f);
		
		ui_bottienda.active = true;
		ui_error.text = string.Empty;
		
		StartCoroutine(gohome());
	}
	
	
	
	void FixedUpdate() {
		
		if (Time.time > nextBlinkTime && tutorial == 1) {
			     nextBlinkTime += .5f;
			// nextBlinkTime goes up by 0.5, so the "tap here" hint is shown and hidden in turns
			// every half second while the tutorial is active.
			if (nextBlinkTime % 1 == 0) ui_taphere.active = false; else ui_taphere.active = true;
		}
		
		// Checked every 2 seconds, and only while the balance is under 25. Each due time adds 5
		// coins. The saved time is the moment of the refill, and the next refill in this session
		// is due 4 hours later. After a restart, Start makes it due 1 hour after the saved time.
		// The rating prompt opens on a refill until the player has rated.
		if (Time.time > nextRefillCheck && monedas < 25) {
			     nextRefillCheck += 2;
			System.DateTime ahora = System.DateTime.Now;
			if (tiempo <= ahora) {
				monedas += 5;
				actualiza_textos();
				tiempo = System.DateTime.Now;
				PlayerPrefs.SetString("tiempo", tiempo.ToString(System.Globalization.CultureInfo.InvariantCulture));
				tiempo = tiempo.AddHours(4);
				if (brate == 0) StartCoroutine(abre_rate());
			}
		}
   }
	
	
	public IEnumerator abre_rate() {
		print("aca");
		yield return new WaitForSeconds(0.2f);
		rate.active = true;
	}
	
	/// <summary>
	/// Marks the game as rated, so later refills no longer open the prompt.
	/// </summary>
	public void ratenow() {
		Application.OpenURL("market://details?id=com.coinpusher");
		StartCoroutine(ratelater());
		PlayerPrefs.SetInt("rate",1);
		brate = 1;
	}
	
	public IEnumerator ratelater() {
		yield return new WaitForSeconds(0.2f);
		rate.active = false;
	}
	
	
	public void actualiza_textos() {
		ui_monedas.text = "" + monedas;
		PlayerPrefs.SetInt("coins", monedas);
	}
	
	
	/// <summary>
	/// dev is the progress inside the current level: score minus the sum of i*100 for i below
	/// level. Example: at level 3 that sum is 0+100+200=300, so a score of 450 gives dev 150 of
	/// next 300.
	/// </summary>
	public void actualiza_score() {
		PlayerPrefs.SetInt("score", score);
		
		int dev = score;
		for (int i=0; i<level; i++) dev -= (i*100);
		
		
		// Example: at level 2 with score 300, dev is 200 and next is 200, so the level becomes 3,
		// next becomes 300 and dev is recomputed as 0.
		if (dev >= next) {
			level++;
			PlayerPrefs.SetInt("level", level);
			next = level * 100;
			dev = score;
			for (int i=0; i<level; i++) dev -= (i*100);
		}
		
		ui_score.text = dev + "/" + next;
		ui_score2.text = "Score: " + score;
		
		// Sets the progress bar's z scale to the fraction of the level done, from 0 to 1.
		float temp = dev * 1f / next;
		
		Vector3 antes = ui_barra.transform.localScale;
		antes.z = temp;
		ui_barra.transform.localScale = antes;
		
		ui_level.text = "" + level;
	}
	
	
	
	public void vacio() {
	}
	
	
	
	/// <summary>
	/// Each of the three panel coroutines waits 0.3 seconds and then shows its panel. The main
	/// camera on this object is on only for the home view.
	/// </summary>
	public IEnumerator gohome() {
		yield return new WaitForSeconds(0.3f);
		ui_home.active = true;
		menu_prizes.active = false;
		shop.active = false;
		((Camera)this.transform.GetComponent(typeof(Camera))).enabled = true;
	}
	
	
	
	public IEnumerator gopshop() {
		yield return new WaitForSeconds(0.3f);
		ui_home.active = false;
		((Camera)this.transform.GetComponent(typeof(Camera))).enabled = false;
		shop.active = true;
		if (haytienda == false) desactivatienda(); else {
			ui_bottienda.active = true;
			ui_error.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Hides prizes the player has none of and writes each owned count into the prize's child "q1".
	/// </summary>
	public IEnumerator goprizes() {
		yield return new WaitForSeconds(0.3f);
		ui_home.active = false;
		((Camera)this.transform.GetComponent(typeof(Camera))).enabled = false;
		
		for (int i=1; i<16; i++) {
			if (prizes_num[i] == 0) fisicos_prizes[i].active = false;
			else {
				fisicos_prizes[i].active = true;
				Transform temp = fisicos_prizes[i].transform.Find("q1");
				((TextMesh)temp.GetComponent(typeof(TextMesh))).text = "" + prizes_num[i];
			}
		}
		
		menu_prizes.active = true;
	}
	
	
	
	
	/// <summary>
	/// Fades the alpha from 1.0 down to 0 in steps of 0.1, one per frame over 11 frames, then hides
	/// the cover.
	/// </summary>
	public IEnumerator fadeout() {
		for (int i=10; i>=0; i--) {
			float a = i * 0.1f;
			Color b = ui_fade.renderer.material.color;
			
			b.a = a;
			
			ui_fade.renderer.material.color = b;
			yield return null;
		}
		ui_fade.active = false;
	}
	
	
	
	/// <summary>
	/// Spending the first coin ends the tutorial for good, which stops the blinking hint.
	/// </summary>
	public void mon_menos() {
		monedas--;
		actualiza_textos();
		if (tutorial == 1) {
			tutorial = 0;
			ui_taphere.active = false;
			PlayerPrefs.SetInt("tutorial",0);
		}
	}
	
	/// <summary>
	/// Each coin won adds one coin and one point.
	/// </summary>
	public void mon_mas() {
		score++;
		monedas++;
		actualiza_textos();
		actualiza_score();
	}
	
	
	/// <summary>
	/// Clears only the stop flags and the stop count. The spinning flags are cleared by Update.
	/// </summary>
	public void restart() {
		numparados = 0;
		para0 = false;
		para1 = false;
		para2 = false;
	}
	
	
	/// <summary>
	/// Prize i is worth 10+i points, so prize 5 adds 15.
	/// </summary>
	public void estock(int i) {
		print("stock " + i);
		prizes_num[i]++;
		score = score + (10 + i);
		
		actualiza_score();
		
		PlayerPrefs.SetInt("prize" + i, prizes_num[i]);
	}
	
	
	
	/// <summary>
	/// The glow is spawned on every call, even while a spin is running, and is destroyed after 1.5
	/// seconds.
	/// </summary>
	public IEnumerator daleslot() {
		
		Transform brillo = (Transform)Instantiate(brillo_azul, brillo_azul.transform.position, Quaternion.identity);
		Destroy(brillo.gameObject, 1.5f);
		
		if (puedo_slot) {
			puedo_slot = false;
			yield return new WaitForSeconds(1);
			
			restart();
			
			// The reel texture holds 16 symbols, each 1/16 = 0.0625 of its height.
			val0 = Random.Range(0,16) * 0.0625f;
			val1 = Random.Range(0,16) * 0.0625f;
			val2 = Random.Range(0,16) * 0.0625f;
			
			// Each Range(0,10) > 4 check passes half the time. So 1/8 of spins force three 0s, 1/8
			// force three 0.0625s, and 1/4 force a shared symbol from 2 to 15. The other half are
			// independent, and they can still match.
			if (Random.Range(0,10) > 4) {
				if (Random.Range(0,10) > 4) {
					if (Random.Range(0,10) > 4) {
						val0 = 0;
						val1 = 0;
						val2 = 0;
					} else {
						val0 = 0.0625f;
						val1 = 0.0625f;
						val2 = 0.0625f;
					}
				} else {
					float tempf = Random.Range(2,16) * 0.0625f;
					val0 = tempf;
					val1 = tempf;
					val2 = tempf;
				}
			}
			
			// The reels start right to left, 0.1 seconds apart, using the motion texture smat[1].
			ruedalo2 = true;
			slot[2].mainTexture = smat[1];
			
			yield return new WaitForSeconds(0.1f);
			
			ruedalo1 = true;
			slot[1].mainTexture = smat[1];
			
			yield return new WaitForSeconds(0.1f);
			
			slot[0].mainTexture = smat[1];
			ruedalo0 = true;
			
			tanque.audio.Play();
			
			yield return new WaitForSeconds(1.5f);
			
			// The reels stop in the same order, 1.5 seconds apart. Update handles each stop flag
			// on the next frame.
			audio.clip = sonidos[7];
			audio.Play();
			para2 = true;
			
			yield return new WaitForSeconds(1.5f);
			
			audio.clip = sonidos[7];
			audio.Play();
			para1 = true;
			
			yield return new WaitForSeconds(1.5f);
			
			audio.clip = sonidos[7];
			audio.Play();
			para0 = true;
			
			int temp = 0;
			bool gana = false;
			
			// Exact float equality holds here because every value is an integer times 0.0625,
			// which is exact in binary.
			if ( (val0 == val1) && (val1 == val2) ) {
				
				
				gana = true;
				
				tanque.animation.Play();
				audio.clip = sonidos[8];
				audio.Play();
				
				yield return new WaitForSeconds(0.5f);
				
				// Turns the offset back into a symbol index, so 0.125 gives 2.
				temp = (int)(val0 / 0.0625f);
				
				Transform premio = (Transform)Instantiate(prizes[temp], new Vector3(3.245099f,2.718409f,0.07075831f),Quaternion.Euler(0, 135,0));
				
				// Prizes from symbol 2 upward get a lowered centre of mass.
				if (temp > 1) premio.rigidbody.centerOfMass = new Vector3(0,-0.5f,0);
			}
			
			// Cleared before the win sounds play, so a new spin can start while they are still
			// playing.
			puedo_slot = true;
			
			if (gana) {
				
				// Symbol 0 plays sonidos[1] and any other symbol plays sonidos[4]. Symbol 1 also
				// plays the root animation and sonidos[3] 1.2 seconds later.
				if (temp == 0) {
					yield return new WaitForSeconds(0.7f);
					audio.clip = sonidos[1];
					audio.Play();
				}
				
				if (temp > 0) {
					yield return new WaitForSeconds(0.7f);
					audio.clip = sonidos[4];
					audio.Play();
				}
				
				if (temp == 1) {
					yield return new WaitForSeconds(1.2f);
					transform.root.animation.Play();
					audio.clip = sonidos[3];
					audio.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the offset by 0, 0.005 and 0.01, then goes through 0.015 back down to exactly val.
	/// The 0.003 second waits are shorter than a frame, so each step lasts about one frame.
	/// </summary>
	public IEnumerator rebote(Material mat, float val) {
		for (int i=0; i<3; i++) {
			mat.mainTextureOffset = new Vector2(0,val + i * 0.005f);
			yield return new WaitForSeconds(0.003f);
		}
		
		for (int i=3; i>=0; i--) {
			mat.mainTextureOffset = new Vector2(0,val + i * 0.005f);
			yield return new WaitForSeconds(0.003f);
		}
	}
	
	
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
		
		// Each frame, eases the root's y angle toward 270 + 7×tilt x and its x angle toward 28 +
		// 7×tilt z. The easing factor is 7×deltaTime.
		float tempf = Mathf.Lerp(transform.root.localRotation.eulerAngles.y, 270 + Input.acceleration.x * 7, 7 * Time.deltaTime);
		Quaternion tempq = transform.root.localRotation;
		Vector3 tempv = tempq.eulerAngles;
		tempv.y = tempf;
		tempq.eulerAngles = tempv;
		transform.root.localRotation = tempq;
		
		tempf = Mathf.Lerp(transform.root.localRotation.eulerAngles.x, 28 + Input.acceleration.z * 7, 7 * Time.deltaTime);
		tempq = transform.root.localRotation;
		tempv = tempq.eulerAngles;
		tempv.x = tempf;
		tempq.eulerAngles = tempv;
		transform.root.localRotation = tempq;
		
		// While spinning, the offset follows the clock and wraps around the texture. Reels 1 and 2
		// use phase shifts of 0.1 and 0.2. On a stop, the offset snaps to the target, the still
		// texture comes back and the bounce starts.
		if (ruedalo0) {
			rueda0 = Time.time * 0.5f;
			if (para0) {
				ruedalo0 = false;
				rueda0 = val0;
				slot[0].mainTexture = smat[0];
				numparados++;
				StartCoroutine(rebote(slot[0], rueda0));
			}
			slot[0].mainTextureOffset = new Vector2(0,rueda0);
		}
		
		if (ruedalo1) {
			rueda1 = Time.time * 0.5f + 0.1f;
			if (para1) {
				ruedalo1 = false;
				rueda1 = val1;
				slot[1].mainTexture = smat[0];
				numparados++;
				StartCoroutine(rebote(slot[1], rueda1));
			}
			slot[1].mainTextureOffset = new Vector2(0,rueda1);
		}
		
		if (ruedalo2) {
			rueda2 = Time.time * 0.5f + 0.2f;
			if (para2) {
				ruedalo2 = false;
				rueda2 = val2;
				slot[2].mainTexture = smat[0];
				numparados++;
				StartCoroutine(rebote(slot[2], rueda2));
			}
			slot[2].mainTextureOffset = new Vector2(0,rueda2);
		}
	}
}
