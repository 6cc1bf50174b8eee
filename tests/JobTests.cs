/*
 * Checks the game, trainer and ball scenes end to end. Each test feeds Host commands through
 * Session and reads back what was printed, drawn or moved. Each test works on new Session objects,
 * and several set PlayerPrefs or the player script's static fields before making one, to fix the
 * starting state. Expected numbers follow from the 1/30 s frame and the 1280 by 720 screen that
 * Host sets. Frame counts therefore map to simulated seconds, and GUI rects to screen pixels with
 * y from the top.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using P = PlayerRelativeControl;

/// <summary>Each job of shared/JOBS.md, run through the example host's commands.</summary>
public class JobTests : FreshStart
{
	/// <summary>
	/// Regex.Escape makes parentheses and the like match literally; two printed "sound die" lines
	/// give 2.
	/// </summary>
	private static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	private static string Playing()
	{
		return Session.Script<Animation>("Player").playing;
	}

	[Fact]
	public void RunAndSteer()
	{
		Session game = new Session("game");
		Session.Script<P>("Player").runAnimation = null;
		// Awake is called again by hand because Host already ran it during Load, before the field
		// was changed.
		Session.Script<P>("Player").Awake();
		game.Run("frames 30");
		Assert.InRange(Session.Position("Player").z, 3.9f, 4.1f);
		game.Run("stick 0.5 0", "frames 30");
		Assert.InRange(Session.Position("Player").x, 3.5f, 4f);
		game.Run("stick 1 0", "frames 30");
		Assert.InRange(Session.Position("cameraPivot").x, -0.5f, -0.4f);
		game.Run("stick 0 0", "turn 1 1", "frames 30");
		Assert.InRange(Session.Facing("Player").x, 0.76f, 0.78f);
		Assert.InRange(Session.Facing("cameraPivot").y, -0.43f, -0.41f);
		// move lifts the player to y 5, and after one frame the facing must match the value
		// checked just before.
		game.Run("move 0 5 0", "frames");
		Assert.InRange(Session.Facing("Player").x, 0.76f, 0.78f);
	}

	[Fact]
	public void Jump()
	{
		Session game = new Session("game");
		game.Run("frames");
		// click 950 550 falls inside the jump button drawn at (896, 504, 128, 128), as
		// TutorialControls shows. touch 950 150 flips to GUI point (950, 570), which is inside it
		// too.
		Assert.Contains("sound jumpAudio", game.Run("click 950 550", "frames 2"));
		Assert.True(Session.Position("Player").y > 0);
		// These presses come two frames after the first jump, while the player is still in the
		// air, and they must not play the sound again.
		Assert.DoesNotContain("sound jumpAudio", game.Run("click 950 550", "touch 950 150", "frames 2"));
		game.Run("frames 60");
		Assert.Equal(0, Session.Position("Player").y);
		Assert.Contains("sound jumpAudio", game.Run("touch 950 150", "frames 2"));
		Assert.True(Session.Position("Player").y > 0);
		// doubletap sets the rotate stick's tapCount to 2 for one frame only; Frame resets it
		// afterwards.
		game.Run("frames 60", "doubletap", "frames");
		Assert.True(Session.Position("Player").y > 0);
	}

	[Fact]
	public void ChooseAWeapon()
	{
		PlayerPrefs.SetString("level1Complete", "1");
		PlayerPrefs.SetString("level2Complete", "1");
		PlayerPrefs.SetString("level3Complete", "1");
		Session game = new Session("game");
		// A click is read during OnGUI and cleared at the end of that frame, so each click must be
		// followed by a frame.
		string screen = game.Run("frames", "click 550 50", "frames 2", "show");
		Assert.Equal(2, P.WEAPON_NUMBER);
		// The trailing newline makes the texture name end there, so " texturaW0\n" cannot match a
		// longer name that merely starts with texturaW0.
		Assert.Contains(" texturaW0\n", screen);
		Assert.Contains(" texturaW2a\n", screen);
		// touch 680 670 flips to GUI y 50, so it presses the same row as a click at y 50.
		game.Run("touch 680 670", "frames");
		Assert.Equal(3, P.WEAPON_NUMBER);
	}

	[Fact]
	public void Shoot()
	{
		PlayerPrefs.SetString("level1Complete", "1");
		PlayerPrefs.SetString("level2Complete", "1");
		PlayerPrefs.SetString("level3Complete", "1");
		Session game = new Session("game");
		game.Run("frames");
		// Thirty shots with one frame each take energia from the 100 that the scene starts with
		// (see SceneStart) down to 70.
		for (int shot = 0; shot < 30; shot++)
		{
			game.Run("click 1100 550", "frames");
		}
		Assert.Equal(70, P.energia);
		Assert.Equal("shotAnimation", Playing());
		var looks = GameObject.scene.Where(bullet => bullet.name == "bulletPrefab(Clone)").Select(bullet => bullet.transform.localScale.z).Distinct();
		Assert.Equal(new[] { 0.1f, 0.2f, 1f }, looks.OrderBy(z => z));
		// The clone's color can change alone because Instantiate gives each copied Renderer its
		// own new Material.
		Assert.Equal(255, GameObject.scene.First(bullet => bullet.transform.localScale.z == 0.2f).renderer.material.color.r);
		// touch 1100 150 flips to GUI point (1100, 570) and so fires like click 1100 550. touch
		// 400 670 flips to (400, 50), the same row as the weapon clicks at y 50.
		game.Run("touch 400 670", "frames", "touch 1100 150", "frames", "click 550 50", "frames", "click 1100 550", "frames", "click 680 50", "frames", "click 1100 550", "frames");
		Assert.Equal(new[] { 95f, 80, 85 }, new[] { P.energia1, P.energia2, P.energia3 });
		Assert.NotNull(GameObject.Find("bullet3Prefab(Clone)"));
	}

	[Fact]
	public void AnEmptyWeaponDoesNotFireAndSaysSo()
	{
		Session game = new Session("game");
		game.Run("frames");
		// Set after the first frame, because by then the scene has set energia back to 100 (see
		// SceneStart).
		P.energia = 0;
		string screen = game.Run("click 1100 550", "frames", "frames", "show");
		Assert.Null(GameObject.Find("bulletPrefab(Clone)"));
		Assert.Contains("No Energy on Weapon 1", screen);
		// After 50 frames, about 1.7 simulated seconds, the empty-weapon message must be gone.
		Assert.DoesNotContain("No Energy", game.Run("frames 50", "show"));
	}

	[Fact]
	public void PickupsAndDamage()
	{
		Session game = new Session("game");
		game.Run("frames");
		// vida starts at 1000 (see SceneStart). Each hit object gets a Receiver, and enter passes
		// the bullet's Collider as the trigger argument.
		game.Run("enter Shot enemyBullet", "hit R1 robot1", "hit direccion_1 robot1");
		Assert.Equal(935, P.vida);
		Assert.Contains("showRay True", game.Run("hit R2 robot2", "hit R3 robot3"));
		Assert.Equal(905, P.vida);
		Assert.Contains("sound item2Audio", game.Run("enter Heart corazon"));
		P.energia = 50;
		Assert.Contains("sound item1Audio", game.Run("enter Box item1"));
		Assert.Equal(new[] { 1000f, 80 }, new[] { P.vida, P.energia });
		// Destroy removes a GameObject from the scene list at once, so Find gives null for each
		// pickup.
		Assert.Null(GameObject.Find("Shot") ?? GameObject.Find("Heart") ?? GameObject.Find("Box"));
	}

	[Fact]
	public void TurnTriggers()
	{
		Session game = new Session("game");
		game.Run("frames", "enter GirarDerecha Untagged", "frames 35");
		Assert.InRange(Session.Facing("Player").x, 0.99f, 1.01f);
		// Destroy removes a component from its object's list, so no Collider is left on the
		// trigger.
		Assert.Null(Session.Script<Collider>("GirarDerecha"));
		game.Run("enter girar_izquierda Untagged", "frames 35");
		Assert.InRange(Session.Facing("Player").z, 0.99f, 1.01f);
	}

	[Fact]
	public void BossMode()
	{
		Session game = new Session("game");
		// Send sends 2 as an int because it does not parse as a bool.
		game.Run("send HUD setCurrentNivel 2", "frames");
		// The target's name comes from the prefab that Assign made for the field markTarget2, plus
		// the "(Clone)" that Instantiate adds.
		Assert.Contains("reportModoBoss markTarget2(Clone)", game.Run("enter Gate modoBoss"));
		game.Run("frames 200");
		Vector3 stop = Session.Position("Player");
		game.Run("frames 10");
		// Ten more frames must not move the player at all once it has stopped before the target.
		Assert.Equal(stop, Session.Position("Player"));
		Assert.InRange(Vector3.Distance(stop, Session.Position("markTarget2(Clone)")), 9.5f, 10f);
		Assert.InRange(Session.Facing("markTarget2(Clone)").z, -1.01f, -0.99f);
		Assert.InRange(Session.Facing("Player").z, 0.99f, 1.01f);
		// Exactly one jump sound is expected, so one touch must still make one jump in boss mode.
		Assert.Equal(1, Count(game.Run("touch 950 150", "frames"), "sound jumpAudio"));
		game = new Session("game");
		game.Run("frames", "send HUD setBossDie true");
		stop = Session.Position("Player");
		game.Run("frames 10");
		Assert.Equal(stop, Session.Position("Player"));
	}

	[Fact]
	public void ALevelOutsideOneToThreeHasNoBoss()
	{
		Session game = new Session("game");
		game.Run("send HUD setCurrentNivel 4", "frames");
		// Level 4 gives no boss target at all; the message reports none.
		Assert.Contains("reportModoBoss none", game.Run("enter Gate modoBoss", "frames 10"));
		Assert.DoesNotContain(GameObject.scene, target => target.name.StartsWith("markTarget"));
		Assert.True(Session.Position("Player").z > 1);
	}

	[Fact]
	public void Death()
	{
		Session game = new Session("game");
		// move 2 -5 3 puts the player below the floor plane; the death sound must play only once
		// over the next 30 frames.
		string printed = game.Run("frames", "move 2 -5 3", "frames 30");
		Assert.Equal(1, Count(printed, "sound die"));
		Assert.Equal("dieAnimation", Playing());
		Assert.Equal(new Vector3(2, -5, 3), Session.Position("Player"));
		game = new Session("game");
		game.Run("frames");
		Vector3 end = Session.Position("Player");
		// OnEndGame is sent with no argument. The later stick and turn commands change nothing,
		// because Steer ignores a disabled stick.
		game.Run("send Player OnEndGame", "stick 1 0", "turn 1 0", "frames 10");
		Assert.False(Session.Script<P>("Player").enabled || Session.Script<Joystick>("moveJoystick").enabled || Session.Script<Joystick>("rotateJoystick").enabled);
		Assert.Equal(0, Session.Script<Joystick>("moveJoystick").position.x);
		Assert.Equal(end, Session.Position("Player"));
	}

	[Fact]
	public void HudBarsAndHits()
	{
		Session game = new Session("game");
		// killRobot 5 sends an int and setModoBoss true sends a bool, as Send parses them.
		game.Run("send HUD killRobot 5", "send HUD setModoBoss true", "frames");
		Assert.False(Barras.JS_MODO_BOSS);
		string screen = game.Run("send HUD killRobot 2", "send HUD killRobot 1", "enter Shot enemyBullet", "click 1100 550", "frames", "show");
		Assert.Contains("Hits: <color=RED>3<", screen);
		// Rects are in screen pixels: 12.8 and 7.2 are one hundredth of 1280 and 720, and 10.8 is
		// 1.5 hundredths of 720.
		Assert.Contains("texture (12.8, 7.2, 6.4, 10.8) texturaBarra2", screen);
		Assert.Contains("texture (12.8, 21.6, 126.7, 10.8) texturaBarra4", screen);
	}

	[Fact]
	public void AdventureProgress()
	{
		Session game = new Session("game");
		string screen = game.Run("send HUD setModoAventura true", "send HUD setPiezasToBoss 10", "send HUD setNumeroActualPieza 1", "frames", "show");
		// Moving from piece 1 to piece 5 shifts the marker from x 702.7 to 947.2, that is by 244.5
		// pixels.
		Assert.Contains("texture (702.7, 64.8, 76.8, 43.2) texturaBarraAvanceYou", screen);
		screen = game.Run("send HUD setNumeroActualPieza 5", "frames", "show");
		Assert.Contains("texture (947.2, 64.8, 76.8, 43.2) texturaBarraAvanceYou", screen);
	}

	[Fact]
	public void LoseWindow()
	{
		Session game = new Session("game");
		game.Run("frames", "send HUD killRobot 3");
		for (int bullet = 0; bullet < 20; bullet++)
		{
			game.Run("enter Shot enemyBullet");
		}
		string screen = game.Run("frames", "show");
		Assert.Contains("<size=20>Score</size>", screen);
		Assert.Contains("<size=40>3</size>", screen);
		Assert.DoesNotContain("Retry", screen);
		// Retry appears only after 61 more frames, about two simulated seconds.
		Assert.Contains("<size=20>Retry</size>", game.Run("frames 61", "show"));
		Assert.Equal(1, Count(game.Run("frames 150"), "reportDie 3"));
		// click 640 390 presses Retry. Its LoadLevel 2 makes Host reload the game scene after that
		// frame, and the following frame starts the fresh scene.
		Assert.Contains("LoadLevel 2", game.Run("click 640 390", "frames", "frames"));
		Assert.Equal(1000, P.vida);
		// A range of 2 to 2 asks for exactly the PlayerSpawn x of the reloaded scene.
		Assert.InRange(Session.Position("Player").x, 2, 2);
		game = new Session("game");
		screen = game.Run("send HUD setMultiplayer true", "frames", "move 2 -5 0", "frames 90", "show");
		Assert.Contains("<size=20>Score</size>", screen);
		Assert.DoesNotContain("Main Menu", screen);
	}

	[Fact]
	public void WinWindow()
	{
		Session game = new Session("game");
		string screen = game.Run("send HUD setCurrentNivel 1", "frames", "send HUD setBossDie true", "frames", "show");
		Assert.Equal("1", PlayerPrefs.GetString("level1Complete"));
		Assert.Contains("<size=20>Level Complete</size>", screen);
		Assert.Contains("You got a new Weapon", screen);
		Assert.DoesNotContain("Level Menu", screen);
		// LoadLevel 3 is printed only; Host reloads the scene for level 2 alone.
		Assert.Contains("LoadLevel 3", game.Run("frames 61", "click 640 390", "frames"));
		game = new Session("game");
		// level1Complete is still set in PlayerPrefs, yet a new game must not open on the win
		// window.
		Assert.DoesNotContain("Level Complete", game.Run("frames", "show"));
		screen = game.Run("send HUD setMultiplayer true", "frames", "send HUD setBossDie true", "frames 90", "show");
		Assert.Contains("<size=20>Level Complete</size>", screen);
		Assert.DoesNotContain("You got a new Weapon", screen);
		Assert.DoesNotContain("Main Menu", screen);
	}

	[Fact]
	public void SceneStart()
	{
		// The statics are spoiled before the Session is made; the scene's start must restore all
		// of them.
		P.vida = 10;
		P.energia = P.energia1 = P.energia2 = P.energia3 = 0;
		P.WEAPON_NUMBER = 3;
		new Session("game").Run("frames");
		Assert.Equal(new[] { 1000f, 100, 100, 100, 100 }, new[] { P.vida, P.energia, P.energia1, P.energia2, P.energia3 });
		Assert.Equal(0, P.WEAPON_NUMBER);
		Assert.Equal(2, Session.Position("Player").x);
	}

	[Fact]
	public void NothingIsDrawnWhileATextureIsMissing()
	{
		Session game = new Session("game");
		// The fields are cleared after Load's Assign and Awake but before any frame, so OnGUI
		// meets them as null.
		Session.Script<Barras>("HUD").texturaBarraAvanceYou = null;
		Session.Script<P>("Player").texturaJump = null;
		string screen = game.Run("move 2 -5 0", "frames 90", "show");
		// LogError prints its message with the prefix "error: ".
		Assert.Contains("error: texturaBarraAvanceYou not found", screen);
		Assert.Contains("error: texturaJump not found", screen);
		// Every GUI record prints its kind, then a space, then its rect, so "texture (" matches
		// any drawn texture.
		Assert.DoesNotContain("texture (", screen);
		Assert.DoesNotContain("button (", screen);
		Assert.DoesNotContain("window (", screen);
	}

	[Fact]
	public void TutorialScreen()
	{
		Session trainer = new Session("trainer");
		string screen = trainer.Run("frames", "show");
		Assert.Contains("label (148.0, 7.2, 100.0, 25.0) <size=18>Hits: <color=RED>1</color></size>", screen);
		Assert.Contains("texture (12.8, 7.2, 25.6, 10.8) texturaBarra2", screen);
		Assert.Contains("texture (12.8, 21.6, 76.8, 10.8) texturaBarra4", screen);
		Assert.Contains("Healt and Energy", screen);
		Assert.Contains(" texturaW3\n", screen);
		// Both clicks print LoadLevel 1, but only the click at y 250 stores trainer as "1".
		Assert.Contains("LoadLevel 1", trainer.Run("click 1000 80", "frames"));
		Assert.Equal("", PlayerPrefs.GetString("trainer"));
		Assert.Contains("LoadLevel 1", trainer.Run("click 1000 250", "frames"));
		Assert.Equal("1", PlayerPrefs.GetString("trainer"));
	}

	[Fact]
	public void TutorialControls()
	{
		Session trainer = new Session("trainer");
		Session.Script<PlayerControlTrainer>("Player").shotAnimation = null;
		Session.Script<PlayerControlTrainer>("Player").Awake();
		trainer.Run("frames", "stick 1 0", "frames 30");
		Assert.InRange(Session.Position("Player").x, 2.9f, 3.1f);
		// In the trainer, a sideways stick must leave z at 0 after 30 frames.
		Assert.Equal(0, Session.Position("Player").z);
		trainer.Run("click 1100 550", "frames", "enter Shot enemyBullet");
		Assert.NotNull(GameObject.Find("bulletPrefab(Clone)"));
		Assert.Equal(new[] { 100f, 800 }, new[] { PlayerControlTrainer.energia, PlayerControlTrainer.vida });
		string screen = trainer.Run("click 950 550", "frames 2", "show");
		// This rect holds point (950, 550), so the same click presses the jump button.
		Assert.Contains("button (896.0, 504.0, 128.0, 128.0) texturaJump", screen);
		Assert.Contains("sound jumpAudio", screen);
		Assert.True(Session.Position("Player").y > 0);
		trainer.Run("touch 1100 150", "frames");
		// The click at 1100 550 fired one bullet, and touch 1100 150 flips to (1100, 570) and
		// fires a second.
		Assert.Equal(2, GameObject.scene.Count(bullet => bullet.name == "bulletPrefab(Clone)"));
	}

	[Fact]
	public void TutorialTurnsBossModeAndDeath()
	{
		Session trainer = new Session("trainer");
		trainer.Run("frames", "enter GirarDerecha Untagged", "frames 35");
		Assert.InRange(Session.Facing("Player").x, 0.99f, 1.01f);
		Assert.Contains("reportModoBoss none", trainer.Run("enter Gate modoBoss"));
		// Death happens below the floor here too, and the player stays where it was moved.
		string printed = trainer.Run("move 2 -5 0", "frames 30");
		Assert.Equal(1, Count(printed, "sound die"));
		Assert.Equal("dieAnimation", Playing());
		Assert.Equal(new Vector3(2, -5, 0), Session.Position("Player"));
	}

	[Fact]
	public void RollTheBall()
	{
		Session ball = new Session("ball");
		// tilt 0 -1 sets Input.acceleration to (0, -1, 0) for all following frames.
		ball.Run("frames", "tilt 0 -1", "frames 15");
		Vector3 position = Session.Position("Ball");
		Assert.True(position.x > 0.5f && position.z == 0);
		Vector3 up = GameObject.Find("Ball").transform.TransformDirection(new Vector3(0, 1, 0));
		// Rolling without slipping turns the ball by distance over radius. 360·x/π degrees is 2x
		// radians, which is x over the radius of 0.5 that Collider.bounds gives for scale 1.
		Assert.Equal(360 * position.x / MathF.PI, MathF.Acos(up.y) * 180 / MathF.PI, 1f);
	}
}
