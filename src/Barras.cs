/*
 * Draws an immediate-mode GUI overlay each OnGUI call: health and energy bars, a kill count, an
 * adventure-mode progress marker, and win or lose windows. Other objects push game state in
 * through the public setters, which write static fields that every instance shares and OnGUI
 * reads. Start resets the per-run counters and reads the level-complete flag from PlayerPrefs.
 * When health reaches zero, the lose path reports the kill count to the "_MapController" object
 * once, after a delay. The menu buttons load scenes by build index.
 */
using System;
using UnityEngine;

[Serializable()]
public class Barras : MonoBehaviour {
	public Texture texturaBarra1;
	public Texture texturaBarra2;
	public Texture texturaBarra3;
	public Texture texturaBarra4;
	public Texture texturaBarraAvance;
	public Texture texturaBarraAvanceYou;
	private Rect rectBarra1;
	private Rect rectBarra2;
	private Rect rectBarra3;
	private Rect rectBarra4;
	/// <summary>
	/// Full bar width as a fraction of screen width; both filled bars are scaled against this
	/// value.
	/// </summary>
	private float totalWidth = 0.1f;
	
	/**
	 *  Variables globales del juego
	 */
	[NonSerialized()]
	public static int ROBOTS_KILLED;
	[NonSerialized()]
	public static bool JS_MULTIPLAYER;
	[NonSerialized()]
	public static bool JS_MODO_AVENTURA;
	[NonSerialized()]
	public static bool JS_MODO_BOSS;
	[NonSerialized()]
	public static int JS_NIVEL;
	[NonSerialized()]
	public static int JS_PIEZAS_TO_BOSS;
	[NonSerialized()]
	public static int JS_NUMERO_ACTUAL_PIEZA;
	[NonSerialized()]
	public static bool JS_BOSS_DIE;
	
	public virtual void OnGUI() {
		GUI.depth = 2;
		Color colorNormalBackground = GUI.backgroundColor;
		
		// A clear background applies to the bars and label; the colour is restored just before the
		// menus so the windows draw with the normal background.
		GUI.backgroundColor = Color.clear;
		
		// Only the first missing texture is logged, and nothing at all is drawn that frame.
		if (!texturaBarra1) {
			Debug.LogError("texturaBarra1 not found");
		} else if (!texturaBarra2) {
			Debug.LogError("texturaBarra2 not found");
		} else if (!texturaBarra3) {
			Debug.LogError("texturaBarra3 not found");
		} else if (!texturaBarra4) {
			Debug.LogError("texturaBarra4 not found");
		} else if (!texturaBarraAvance) {
			Debug.LogError("texturaBarraAvance not found");
		} else if (!texturaBarraAvanceYou) {
			Debug.LogError("texturaBarraAvanceYou not found");
		} else {
			this.rectBarra1 = new Rect(Screen.width * 0.010f, Screen.height * 0.010f, Screen.width * this.totalWidth, Screen.height * 0.015f);
			
			GUI.DrawTexture(this.rectBarra1, texturaBarra1, ScaleMode.StretchToFill, true, 10.0f);
			
			// Bar 2 is drawn over bar 1 from the same left edge and shows missing health. With
			// health at 75%, (100-75)*0.1/100 = 0.025, so it spans 2.5% of the screen width.
			float pctAdjustedWidthVida = (100 - PlayerRelativeControl.getPctVida()) * this.totalWidth / 100.0f;
			this.rectBarra2 = new Rect(Screen.width * 0.010f, Screen.height * 0.010f, Screen.width * pctAdjustedWidthVida, Screen.height * 0.015f);
			
			GUI.DrawTexture(this.rectBarra2, texturaBarra2, ScaleMode.StretchToFill, true, 10.0f);
			
			this.rectBarra3 = new Rect(Screen.width * 0.010f, Screen.height * 0.030f, Screen.width * this.totalWidth, Screen.height * 0.015f);
			
			GUI.DrawTexture(this.rectBarra3, texturaBarra3, ScaleMode.StretchToFill, true, 10.0f);
			
			// Energy fills directly: 40% gives 40*0.1/100 = 0.04, so the bar is 4% of the screen
			// width.
			float pctAdjustedWidthEnergia = PlayerRelativeControl.getPctEnergyByWeapon() * this.totalWidth / 100.0f;
			this.rectBarra4 = new Rect(Screen.width * 0.010f, Screen.height * 0.030f, Screen.width * pctAdjustedWidthEnergia, Screen.height * 0.015f);
			
			GUI.DrawTexture(this.rectBarra4, texturaBarra4, ScaleMode.StretchToFill, true, 10.0f);
			
			// The x position 0.1*width+20 puts the kill count just right of the bars.
			GUI.Label(new Rect(Screen.width * this.totalWidth + 20, Screen.height * 0.010f, 100, 25), "<size=18>Hits: <color=RED>" + ROBOTS_KILLED + "</color></size>");
			
			if (JS_MODO_AVENTURA) {
				float pctWaveLine = 0.549f;
				
				float pctAvance = 0;
				
				// Pieces 0 and 1 both give 0% progress; from piece 2 on, progress is piece/total,
				// so piece 3 of 6 gives 50%.
				if (JS_NUMERO_ACTUAL_PIEZA - 1 > 0) {
					pctAvance = (JS_NUMERO_ACTUAL_PIEZA * 100.0f) / JS_PIEZAS_TO_BOSS;
				} else {
					pctAvance = 0;
				}
				
				// The marker travels across 1-0.549-0.069 = 0.382 of the screen width, starting at
				// 0.549. At 50% it sits at x = 0.549w + 0.191w = 0.74w, and at 100% at 0.931w.
				float adjustWidthOffset = (Screen.width * (1 - pctWaveLine - 0.069f)) * (pctAvance / 100);
				
				Rect rectBarraAvance = new Rect(Screen.width * 0.6f, Screen.height * 0.010f, Screen.width * 0.4f, Screen.height * 0.090f);
				
				GUI.DrawTexture(rectBarraAvance, texturaBarraAvance, ScaleMode.StretchToFill, true, 10.0f);
				
				Rect rectBarraAvanceYou = new Rect((pctWaveLine * Screen.width) + adjustWidthOffset, Screen.height * 0.090f, Screen.width * 0.06f, Screen.height * 0.060f);
				
				GUI.DrawTexture(rectBarraAvanceYou, texturaBarraAvanceYou, ScaleMode.StretchToFill, true, 10.0f);
			}
			
			GUI.backgroundColor = colorNormalBackground;
			
			drawLooseMenu();
			drawWinMenu();
			
		}
		
	}
	
	public virtual void drawWinMenu() {
		
		if (JS_BOSS_DIE) {
			// This writes the completion key on every GUI call for as long as the boss flag stays
			// set.
			PlayerPrefs.SetString("level" + JS_NIVEL + "Complete", "1");
			GUI.Window(0, new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.6f, Screen.height * 0.6f), drawWinWindow, "<size=20>Level Complete</size>");
		}
		
	}
	
	public virtual void drawLooseMenu() {
		
		if (!(PlayerRelativeControl.vida > 0)) {
			GUI.Window(0, new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.6f, Screen.height * 0.6f), drawLooseWindow, "<size=20>Score</size>");
			// The death time is latched on the first frame health is zero or below. After
			// tiempoDead seconds, "reportDie" is sent with the kill count, and reportDead stops it
			// being sent again.
			if (!reportDead) {
				if (aTimeDead == 0) {
					aTimeDead = Time.time;
				}
				
				if (Time.time - aTimeDead >= tiempoDead) {
					reportDead = true;
					GameObject mapController = GameObject.Find("_MapController");
					mapController.SendMessage("reportDie", ROBOTS_KILLED);
				}
				
			}
		}
		
	}
	
	public virtual void drawWinWindow(int windowID) {
		float width = Screen.width * .6f;
		float height = Screen.height * .6f;
		
		GUI.Label(new Rect(width * 0.5f - ((width * 0.2f) / 2), height * .2f, width * .6f, height * .3f), "<color=WHITE><size=40>Hits: </size></color> <color=Blue><size=40>" + ROBOTS_KILLED + "</size></color>");
		// tengoArma holds the key's value as read in Start. Anything other than "1" means the
		// level was not complete before this run, so the new-weapon message shows.
		if (tengoArma != "1") {
			GUI.Label(new Rect(width * .2f, height * .05f, width, height * .3f), "<color=WHITE><size=25></size></color> <color=Blue><size=40>You got a new Weapon</size></color>");
		}
		
		if (aTimeRetry == 0) {
			aTimeRetry = Time.time;
		}
		
		// Buttons appear only in single player, and only timeRetry seconds after the window was
		// first drawn.
		if (!JS_MULTIPLAYER && Time.time - aTimeRetry >= timeRetry) {
			if (GUI.Button(new Rect(width * 0.5f - ((width * 0.3f) / 2), height * 0.5f, width * 0.3f, height * 0.15f), "<size=20>Level Menu</size>")) {
				// Scene 3 is loaded from the Level Menu button, and scene 1 from the Main Menu
				// button.
				Application.LoadLevel(3);
			}
			
			if (GUI.Button(new Rect(width * 0.5f - ((width * 0.3f) / 2), height * 0.8f, width * 0.3f, height * 0.15f), "<size=20>Main Menu</size>")) {
				Application.LoadLevel(1);
			}
			
		}
		
	}
	
	public virtual void drawLooseWindow(int windowID) {
		float width = Screen.width * .6f;
		float height = Screen.height * .6f;
		
		GUI.Label(new Rect(width * 0.5f - ((width * 0.2f) / 2), height * .2f, width * .6f, height * .3f), "<color=WHITE><size=40>Hits: </size></color> <color=Blue><size=40>" + ROBOTS_KILLED + "</size></color>");
		
		if (aTimeRetry == 0) {
			aTimeRetry = Time.time;
		}
		
		if (!JS_MULTIPLAYER && Time.time - aTimeRetry >= timeRetry) {
			if (GUI.Button(new Rect(width * 0.5f - ((width * 0.3f) / 2), height * 0.5f, width * 0.3f, height * 0.15f), "<size=20>Retry</size>")) {
				// Retry loads scene 2, and Main Menu loads scene 1.
				Application.LoadLevel(2);
			}
			
			if (GUI.Button(new Rect(width * 0.5f - ((width * 0.3f) / 2), height * 0.8f, width * 0.3f, height * 0.15f), "<size=20>Main Menu</size>")) {
				Application.LoadLevel(1);
			}
			
		}
		
	}
	
	/// <summary>
	/// These setters only store values in the shared statics; OnGUI, drawWinMenu and Start read
	/// them.
	/// </summary>
	public virtual void setBossDie(bool valor) {
		JS_BOSS_DIE = valor;
		
	}
	
	public virtual void setNumeroActualPieza(int valor) {
		JS_NUMERO_ACTUAL_PIEZA = valor;
		
	}
	
	public virtual void killRobot(int valor) {
		ROBOTS_KILLED += valor;
		
	}
	
	public virtual void setMultiplayer(bool valor) {
		JS_MULTIPLAYER = valor;
		
	}
	
	public virtual void setModoAventura(bool valor) {
		JS_MODO_AVENTURA = valor;
		
	}
	
	public virtual void setCurrentNivel(int valor) {
		JS_NIVEL = valor;
		
	}
	
	public virtual void setModoBoss(bool valor) {
		JS_MODO_BOSS = valor;
		
	}
	
	public virtual void setPiezasToBoss(int valor) {
		JS_PIEZAS_TO_BOSS = valor;
		
	}
	
	/**
	 *  Variables privadas
	 */
	private bool reportDead;
	/// <summary>
	/// Zero marks "not yet latched" for this timestamp and for aTimeRetry.
	/// </summary>
	private float aTimeDead;
	private float tiempoDead = 5.0f;
	private float timeRetry = 2.0f;
	private float aTimeRetry;
	/// <summary>
	/// Holds the stored value of "level{JS_NIVEL}Complete" as read when Start ran.
	/// </summary>
	private string tengoArma = "";
	public virtual void Start() {
		// Only the kill count and the boss flags are reset here. Because the fields are static,
		// the mode, level and piece values keep whatever was last set, even across scene loads.
		ROBOTS_KILLED = 0;
		JS_MODO_BOSS = false;
		JS_BOSS_DIE = false;
		// The key uses whatever JS_NIVEL holds when Start runs, so the level has to be set before
		// this point for the weapon message to match the right level.
		tengoArma = PlayerPrefs.GetString("level" + JS_NIVEL + "Complete");
		
	}
	
	public virtual void Update() {
		
	}
	
}
