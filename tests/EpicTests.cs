/*
 * Walks the hero unlock scene: its loading screen, paging between locked heroes, buying a hero
 * with diamonds or a purchase, the confirm and result dialogs, and the way back to the scene left.
 */
using System.Linq;
using external;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EpicTests : GameTest {
	static bool usable (string name) { return shown (name).GetComponent<Button> ().interactable; }

	/// <summary>
	/// Every unlock goes through a confirm dialog, and its Yes button makes the buy.
	/// </summary>
	static void unlockWith (string button) {
		run ("click " + button);
		run ("click Yes");
	}

	[Fact]
	public void TheUnlockScreenSellsEachLockedHeroInTurn () {
		load ("Epic");
		Assert.NotNull (find<Loading> ());
		Host.Run (0.6f);
		Assert.NotNull (find<Loading> ());
		Host.Run (0.4f);
		// The loading screen outlasts 0.6 s and is gone by 1 s.
		Assert.Null (find<Loading> ());
		Assert.Equal (new[] { "100", "60", "$0.99" }, new[] { text ("TotalDiamond"), label ("UnlockDiamond"), label ("UnlockIAP") });
		Assert.Null (shown ("Character1"));
		Assert.NotNull (shown ("Character2"));

		run ("click Next");
		Assert.NotNull (shown ("Character3"));
		Assert.Equal ("90", label ("UnlockDiamond"));
		Assert.NotNull (shown ("UnlockPreviousHero"));
		// Hero 3 cannot be bought before hero 2, so both buy buttons are off.
		Assert.False (usable ("UnlockDiamond") || usable ("UnlockIAP"));

		run ("click Prev");
		unlockWith ("UnlockDiamond");
		// 100 diamonds less hero 2's price of 60 leaves 40.
		Assert.Equal (new[] { "Hero unlocked!", "40" }, new[] { text ("Content"), text ("TotalDiamond") });
		Assert.Null (shown ("Lock"));
		run ("click OK");

		run ("click Next");
		Assert.True (usable ("UnlockDiamond") && usable ("UnlockIAP"));
		unlockWith ("UnlockDiamond");
		// Hero 3 costs 90, more than the 40 left, so the total stays at 40.
		Assert.Equal (new[] { "Not enough diamond!", "40" }, new[] { text ("Content"), text ("TotalDiamond") });
		run ("click OK");
		unlockWith ("UnlockIAP");
		// The purchase fails in this host, and hero 3 stays locked.
		Assert.Equal ("Unlock hero failed!", text ("Content"));
		Assert.NotNull (shown ("Lock"));
	}

	[Fact]
	public void BackLeadsToTheSceneLeftAndAnUnlockedHeroStaysUnlocked () {
		load ("lv1");
		run ("scene Epic");
		unlockWith ("UnlockDiamond");
		run ("click OK");
		run ("click Back");
		Host.Run (0.6f);
		Assert.Equal ("lv1", SceneManager.GetActiveScene ().name);
		restart ("lv1");
		Assert.Equal (40, diamonds);
		run ("click Hero_02");
		place (-3f, 0f);
		// Hero 2 stays unlocked after the restart, so its card can be selected and the hero
		// placed.
		Assert.Equal (2, heroes (Side.Mine).Single ().ID);
	}

	[Fact]
	public void TheCharacterPreviewAlternatesIdleAndAttackFrames () {
		load ("Epic");
		Image idle = shown ("Idle").GetComponent<Image> ();
		Assert.Equal ("hero_02_idle_0", idle.sprite.name);
		Host.Run (0.2f);
		Assert.Equal ("hero_02_idle_1", idle.sprite.name);
		Host.Run (3.6f);
		Assert.Null (shown ("Idle"));
		Assert.StartsWith ("hero_02_attack_", shown ("Attack").GetComponent<Image> ().sprite.name);
	}
}
