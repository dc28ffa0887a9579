/*
 * Tests the fight: hero stats read from prefabs, placing and removing heroes by touch within the
 * meat, soldier and boundary limits, attacks, bullets and targeting, damage less defence, and the
 * diamonds paid when a fight ends. Positions are world units given to Host.Touch or place.
 */
using System.Linq;
using external;
using UnityEngine;
using Xunit;

public class FightTests : GameTest {
	[Fact]
	public void HeroStatsLoadFromThePrefabsUntilOneIsMissing () {
		load ("lv1");
		SoldierInfoModel[] models = Singleton<ModelManager>.getInstance ().SoldierArray;
		Assert.Equal (new[] { 1, 2, 3 }, models.Select (m => m.ID));
		SoldierInfoModel ranged = Singleton<ModelManager>.getInstance ().SoldierInfoByID (3);
		Assert.Equal (new object[] { "Hero_03", SoldierType.Ranged, 70, 15, 90, 4f }, new object[] { ranged.Name, ranged.Type, ranged.InitHP, ranged.CostBuyMeat, ranged.CostUnlock, ranged.AttackRange });
	}

	[Fact]
	public void ATouchPlacesTheHeroAfterItsEffectAndASecondTouchRemovesIt () {
		load ("lv1");
		Host.Touch (-3f, 0f);
		// A touch first shows the spawn effect, and the hero only joins once that effect ends,
		// within 0.6 s.
		Assert.Empty (heroes (Side.Mine));
		Assert.NotNull (find<SoldierSpawnEffect> ());
		Host.Run (0.6f);
		Assert.Null (find<SoldierSpawnEffect> ());
		Assert.Single (heroes (Side.Mine));
		// Hero 1 costs 10 meat: 40 becomes 30, and removing the hero refunds the 10.
		Assert.Equal (new[] { "30", "1/10" }, new[] { text ("TextMeat"), text ("TextSoldierCount") });
		Assert.NotNull (shown ("Play"));
		Assert.Equal (1, said ("(sound put_hero)"));

		place (-3f, 0f);
		Assert.Empty (heroes (Side.Mine));
		Assert.Equal (new[] { "40", "0/10" }, new[] { text ("TextMeat"), text ("TextSoldierCount") });
		Assert.Equal (1, said ("(sound remove_hero)"));
	}

	[Fact]
	public void PlacementIsRefusedAcrossTheBoundaryOverTheBudgetsAndOutsidePreparation () {
		load ("lv1");
		SpriteRenderer boundary = Background.Instance.BoundarySprite;
		Host.Touch (1.6f, 0f);
		Host.Frame ();
		Assert.True (boundary.color.a < 1f);
		// Substring(9) drops the 9-character "Warning: " prefix that Debug.LogWarning adds.
		Assert.Equal ("Cannot put hero cross the boundary line", Host.Output.First (l => l.StartsWith ("Warning")).Substring (9));

		GameLevelBase.Instance.MaxMeat = 15;
		place (-3f, 0f);
		// Two heroes at 10 meat each would need 20 against a cap of 15, so the second is refused.
		place (-3f, 2f);
		Assert.Equal (1, said ("max meat reach"));

		GameLevelBase.Instance.MaxMeat = 100;
		GameLevelBase.Instance.MaxSoldierCount = 1;
		place (-3f, 2f);
		Assert.Equal (1, said ("max soldier reach"));
		// There is one error sound for each refusal: the boundary, the meat cap and the soldier
		// cap.
		Assert.Equal (3, said ("(sound put_hero_error)"));

		GameController.Instance.CurrentState = GameState.Playing;
		place (-3f, 0f);
		// Once the state is Playing, a touch where the hero stands neither removes it nor adds
		// another.
		Assert.Single (heroes (Side.Mine));
	}

	[Fact]
	public void AWonFightPays30RecordsTheLevelAndOpensTheEndPanelLater () {
		win ();
		Assert.Equal (GameState.End_Win, GameController.Instance.CurrentState);
		Assert.Equal (130, diamonds);
		Assert.Equal (1, Singleton<UserManager>.getInstance ().MaxWonLevel ());
		// The end panel opens between 1.4 s and 1.6 s after the win.
		Host.Run (1.4f);
		Assert.Null (shown ("GameEnd"));
		Host.Run (0.2f);
		Assert.NotNull (shown ("GameEnd"));
	}

	[Fact]
	public void ALostFightPays10 () {
		lose ();
		Assert.Equal (GameState.End_Lose, GameController.Instance.CurrentState);
		Assert.Equal (110, diamonds);
		Assert.Equal (2, Singleton<UserManager>.getInstance ().MaxWonLevel ());
	}

	[Fact]
	public void TheRangedHeroHitsWithBulletsThatExpire () {
		load ("lv1");
		Singleton<UserManager>.getInstance ().UnlockHero (3);
		GameLevelBase.Instance.setSelectSoldierID (3);
		place (-3f, 0f);
		SoldierComponent enemy = heroes (Side.Enemy) [0];
		enemy.transform.position = new Vector3 (0.5f, 0f, 0f);
		run ("click Play");
		Host.Run (0.5f);
		BulletCollision first = find<BulletCollision> ();
		Assert.NotNull (first);
		Host.Run (1f);
		// Each bullet takes its damage less the enemy's defence: 12 - 2.
		Assert.True (enemy.HP < 100 && (100 - enemy.HP) % 10 == 0);
		Host.Run (1f);
		// Bullets are destroyed within a second, after which the overloaded == counts this one as
		// null.
		Assert.True (first == null);
	}

	[Fact]
	public void TheNearestEnemyWeighsYAndTheRangeIsSquared () {
		load ("lv1");
		place (0f, 0f);
		SoldierComponent mine = heroes (Side.Mine) [0];
		SoldierComponent far = heroes (Side.Enemy) [0];
		far.transform.position = new Vector3 (0.9f, 0f, 0f);
		SoldierComponent near = Object.Instantiate (far);
		near.transform.position = new Vector3 (0f, 0.2f, 0f);
		GameController.Instance.StartGame ();
		// The copy sits 0.2 up and the original 0.9 across. Yet the original is the nearest and
		// the copy is out of range, so a y offset weighs more than the same x offset.
		Assert.Same (far, GameController.Instance.FindNearestAliveEnemy (mine));
		Assert.True (GameController.Instance.CanAttack (mine, far));
		Assert.False (GameController.Instance.CanAttack (mine, near));
	}

	[Fact]
	public void AnAttackHitsOncePerCycleEvenOnItsFirstFrame () {
		load ("lv1");
		place (0f, 0f);
		SoldierComponent enemy = heroes (Side.Enemy) [0];
		enemy.transform.position = new Vector3 (0.9f, 0f, 0f);
		// Host.Set moves the private damage frame to 0, the first frame of the attack.
		Host.Set (heroes (Side.Mine) [0].AttackComp, "m_damageFrameIndex", 0);
		run ("click Play");
		for (int i = 0; i < 100 && enemy.HP == 100; i++) {
			Host.Frame ();
		}
		Host.Run (0.25f);
		// 92 is a single hit: the loop stops on the first frame that HP drops, and the 0.25 s that
		// follow must not land a second.
		Assert.Equal (92, enemy.HP);
	}

	[Fact]
	public void SoldiersLowerOnTheFieldAreDrawnInFront () {
		load ("lv1");
		place (-3f, 0f);
		place (-3f, 1f);
		run ("click Play");
		SpriteRenderer[] bottomUp = heroes (Side.Mine).OrderBy (s => s.Position.y).Select (s => s.SpriteRenderer).ToArray ();
		// The hero with the lower y gets the larger sortingOrder.
		Assert.True (bottomUp [0].sortingOrder > bottomUp [1].sortingOrder);
	}

	[Fact]
	public void DamageLessDefenceKillsOnceAndTheGameEndsAndPaysOnce () {
		load ("lv1");
		place (-3f, 0f);
		GameController.Instance.StartGame ();
		SoldierComponent enemy = heroes (Side.Enemy) [0];
		enemy.HitDamage (1);
		Assert.Equal (99, enemy.HP);
		enemy.HitDamage (12);
		// With a defence of 2, a hit of 12 takes 10, while a hit of 1 still takes 1.
		Assert.Equal (89, enemy.HP);
		enemy.HitDamage (500);
		enemy.HitDamage (500);
		heroes (Side.Mine) [0].HitDamage (500);
		Assert.Equal (GameState.End_Win, GameController.Instance.CurrentState);
		Assert.Equal (130, diamonds);
		// The second 500 lands on a dead enemy, and our hero dies after the win. Even so, the
		// soldier is removed once, the state stays End_Win and the 30 is paid once.
		Assert.Equal (1, said ("removing soldier side Enemy"));
		Host.Frame ();
		Assert.Empty (heroes (Side.Enemy));
	}
}
