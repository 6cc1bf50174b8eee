/*
 * Checks the player scripts' game rules by loading a scene, fetching the Player object's script,
 * calling its methods directly and asserting on its static fields. Player and Trigger build the
 * inputs: Player starts a new Session on a scene, and Trigger makes a tagged collider for
 * OnTriggerEnter. The fields are static, so each test sets the values it checks just before each
 * call.
 */
using UnityEngine;
using Xunit;
using P = PlayerRelativeControl;
using T = PlayerControlTrainer;

/// <summary>The rules that the jobs rest on, through the scripts' own methods.</summary>
public class RuleTests : FreshStart
{
	private static TScript Player<TScript>(string scene) where TScript : Component
	{
		// Each call builds a new Session, which sends console output to its own writer; the lookup
		// is by name, so the scene must contain an object named Player.
		new Session(scene).Run("frames");
		return Session.Script<TScript>("Player");
	}

	private static Collider Trigger(string tag)
	{
		// Only the tag varies between triggers, so the tag is what the OnTriggerEnter calls are
		// expected to react to.
		GameObject item = new GameObject("Item");
		item.tag = tag;
		return item.AddComponent<Collider>();
	}

	[Fact]
	public void DamageAndEnergyNeverGoBelowZero()
	{
		P player = Player<P>("game");
		P.vida = 30;
		player.takeEnemyDamage(50);
		P.energia = P.energia1 = P.energia2 = P.energia3 = 3;
		player.restaEnergia(5);
		player.restaEnergia1(5);
		player.restaEnergia2(5);
		player.restaEnergia3(5);
		// 30 health minus 50 damage, and 3 energy minus 5, would go negative; each is expected to
		// stop at 0.
		Assert.Equal(new[] { 0f, 0, 0, 0, 0 }, new[] { P.vida, P.energia, P.energia1, P.energia2, P.energia3 });
		T trainer = Player<T>("trainer");
		T.vida = 150;
		trainer.OnTriggerEnter(Trigger("enemyBullet"));
		Assert.Equal(0, T.vida);
	}

	[Fact]
	public void HeartHealsUpToTheMaximum()
	{
		P player = Player<P>("game");
		P.vida = 500;
		player.OnTriggerEnter(Trigger("corazon"));
		// Going from 500 to 700 means one heart adds 200; two more would reach 1100 but are
		// expected to stop at 1000.
		Assert.Equal(700, P.vida);
		player.OnTriggerEnter(Trigger("corazon"));
		player.OnTriggerEnter(Trigger("corazon"));
		Assert.Equal(1000, P.vida);
		T trainer = Player<T>("trainer");
		T.vida = 900;
		trainer.OnTriggerEnter(Trigger("corazon"));
		Assert.Equal(1000, T.vida);
	}

	[Fact]
	public void Item1RefillsEveryPool()
	{
		P player = Player<P>("game");
		P.energia = P.energia1 = P.energia2 = P.energia3 = 0;
		player.OnTriggerEnter(Trigger("item1"));
		Assert.Equal(new[] { 30f, 20, 20, 20 }, new[] { P.energia, P.energia1, P.energia2, P.energia3 });
		P.energia = P.energia1 = P.energia2 = P.energia3 = 75;
		player.OnTriggerEnter(Trigger("item1"));
		// From 0, the main pool gains 30 and the others 20; from 75, the main pool would reach 105
		// and is expected to stop at 100.
		Assert.Equal(new[] { 100f, 95, 95, 95 }, new[] { P.energia, P.energia1, P.energia2, P.energia3 });
	}

	[Fact]
	public void EnergyPercentageIsTheSelectedWeapons()
	{
		Player<P>("game");
		P.energia = 10;
		P.energia2 = 40;
		P.WEAPON_NUMBER = 2;
		// With weapon 2 selected, the result is energia2's 40, not energia's 10; weapons 4 and -1
		// have no pool and give 0.
		Assert.Equal(40, P.getPctEnergyByWeapon());
		P.WEAPON_NUMBER = 4;
		Assert.Equal(0, P.getPctEnergyByWeapon());
		P.WEAPON_NUMBER = -1;
		Assert.Equal(0, P.getPctEnergyByWeapon());
	}

	[Fact]
	public void OnlyOneUnlocksAWeapon()
	{
		// Only the exact value "1" is expected to count as complete, so "yes" leaves weapon 2
		// locked.
		PlayerPrefs.SetString("level1Complete", "1");
		PlayerPrefs.SetString("level2Complete", "yes");
		string screen = new Session("game").Run("frames", "show");
		Assert.Contains(" texturaW1\n", screen);
		Assert.DoesNotContain(" texturaW2", screen);
		Assert.DoesNotContain(" texturaW3", screen);
	}

	[Fact]
	public void NoShotWithoutEnergyOrHealth()
	{
		P player = Player<P>("game");
		P.energia = 0;
		player.shotWeapon0();
		P.vida = 0;
		player.shotWeapon1();
		Assert.Equal(100, P.energia1);
		// Unity names instantiated copies with a (Clone) suffix, so finding none means no shot was
		// spawned.
		Assert.DoesNotContain(GameObject.scene, gameObject => gameObject.name.EndsWith("(Clone)"));
		T trainer = Player<T>("trainer");
		T.energia2 = 0;
		trainer.shotWeapon2();
		T.vida = 0;
		trainer.shotWeapon3();
		Assert.DoesNotContain(GameObject.scene, gameObject => gameObject.name.EndsWith("(Clone)"));
	}
}
