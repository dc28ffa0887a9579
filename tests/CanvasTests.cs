/*
 * Plays the gameplay canvas through the test host: each test loads a level scene, clicks widgets
 * by name through run, advances time with Host.Run, then reads the shown texts, the card
 * selection, the menu heights and the active scene. The user's diamonds and highest level won live
 * in the UserManager singleton, which some tests also set directly to unlock a hero or a level.
 * The numbers checked come from the game's data: lv1 opens with 40 meat, a cap of 10 soldiers and
 * 100 diamonds.
 */
using System.Linq;
using external;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CanvasTests : GameTest {
	/// <summary>
	/// The first SoldierCard that Host.All yields is skipped, both here and in the per-hero check,
	/// so only the cards after it are matched by HeroID. First throws if no card has that ID.
	/// </summary>
	static SoldierCard card (int heroID) { return Host.All<SoldierCard> ().Skip (1).First (c => c.HeroID == heroID); }
	/// <summary>
	/// Reads the Selected child's own flag, so a hidden parent does not change the answer.
	/// </summary>
	static bool selected (int heroID) { return card (heroID).transform.Find ("Selected").gameObject.activeSelf; }

	[Fact]
	public void TheCanvasShowsTheLevelTheBudgetsAndACardPerHero () {
		load ("lv1");
		Assert.Equal (new[] { "Level 1", "40", "0/10" }, new[] { text ("TextLevel"), text ("TextMeat"), text ("TextSoldierCount") });
		Assert.Equal (new[] { 1, 2, 3 }, Host.All<SoldierCard> ().Skip (1).Select (c => c.HeroID));
		Assert.Equal ("20", card (2).transform.Find ("Meat").GetComponent<Text> ().text);
		// Hero 2 starts locked, so its card shows the _lock art.
		Assert.Equal (new[] { "card_01", "card_02_lock" }, new[] { 1, 2 }.Select (id => card (id).GetComponent<Image> ().sprite.name));
		Assert.True (selected (1));
	}

	[Fact]
	public void ALockedCardIsNotSelectedAndTheSelectedCardDeselects () {
		load ("lv1");
		run ("click Hero_02");
		Assert.True (selected (1) && !selected (2));
		run ("click Hero_01");
		// Clicking the selected card again clears the selection, so the touch that follows places
		// nothing.
		Assert.False (selected (1));
		place (-3f, 0f);
		Assert.Empty (heroes (Side.Mine));
	}

	[Fact]
	public void OneCardIsSelectedAtATime () {
		load ("lv1");
		Singleton<UserManager>.getInstance ().UnlockHero (2);
		run ("click Hero_02");
		Assert.True (selected (2) && !selected (1));
		place (-3f, 0f);
		Assert.Equal (2, heroes (Side.Mine) [0].ID);
	}

	[Fact]
	public void ClearRemovesEveryPlacedHero () {
		load ("lv1");
		place (-3f, 0f);
		place (-3f, 2f);
		run ("click Clear");
		Assert.Empty (heroes (Side.Mine));
		Assert.Equal (new[] { "40", "0/10" }, new[] { text ("TextMeat"), text ("TextSoldierCount") });
	}

	[Fact]
	public void ALevelPastTheLastWonPlusOneIsLockedAndOKGoesBack () {
		load ("lv1");
		// With no level won, lv2 is past the limit of highest won plus one. The scene still loads,
		// but it shows the lock panel in place of the level text.
		run ("click Next");
		Assert.Equal ("lv2", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.Equal ("Level 2", text ("TextLevelLock"));
		Assert.Null (shown ("TextLevel"));
		run ("click OK");
		Assert.Equal ("Level 1", text ("TextLevel"));
		Assert.Null (shown ("GameLock"));

		Singleton<UserManager>.getInstance ().WinLevel (1);
		run ("click Next");
		Assert.Null (shown ("GameLock"));
		Assert.Equal ("Level 2", text ("TextLevel"));
	}

	[Fact]
	public void PreviousAndNextStayWithinOneToTwenty () {
		load ("lv1");
		run ("click Prev");
		Assert.Equal ("Level 1", text ("TextLevel"));
		restart ("lv20");
		run ("click Next");
		// Prev at level 1 and Next at level 20 both leave the level as it is. lv20 shows the lock
		// panel because no level has been won.
		Assert.Equal ("lv20", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.Equal ("Level 20", text ("TextLevelLock"));
	}

	[Fact]
	public void WinLevelKeepsTheHighestAndTheLevelWonIsCappedAt20 () {
		UserManager user = Singleton<UserManager>.getInstance ();
		user.WinLevel (5);
		user.WinLevel (2);
		Assert.Equal (5, user.MaxWonLevel ());
		// Runs with no scene loaded. After the lower win of 2 the highest stays 5, and a win of 25
		// is stored as 20.
		user.WinLevel (25);
		Assert.Equal (20, user.MaxWonLevel ());
	}

	[Fact]
	public void PlaySlidesTheMenusOutAndAReloadSlidesThemBack () {
		load ("lv1");
		place (-3f, 0f);
		run ("click Play");
		Host.Run (0.5f);
		// Half a second after Play, both menus have slid from y 6 and -6 out to 10 and -10.
		Assert.Equal (new[] { 10f, -10f }, new[] { shown ("TopMenu").transform.position.y, shown ("SubMenu").transform.position.y });
		Assert.Null (shown ("SubMenuToggle"));
		GameplayCanvas.Instance.reloadLevel ();
		Host.Run (0.5f);
		Assert.Equal (new[] { 6f, -6f }, new[] { shown ("TopMenu").transform.position.y, shown ("SubMenu").transform.position.y });
		Assert.NotNull (shown ("SubMenuToggle"));
	}

	[Fact]
	public void TheTogglesHideAndShowTheirMenu () {
		load ("lv1");
		run ("click TopMenuToggle");
		run ("click SubMenuToggle");
		Host.Run (0.5f);
		Assert.Equal (new[] { 10f, -10f }, new[] { shown ("TopMenu").transform.position.y, shown ("SubMenu").transform.position.y });
		run ("click TopMenuToggle");
		Host.Run (0.5f);
		Assert.Equal (6f, shown ("TopMenu").transform.position.y);
	}

	[Fact]
	public void AfterAWinTheEndPanelLeadsToTheNextLevel () {
		win ();
		Host.Run (1.6f);
		Assert.Equal (new[] { "Level completion !", "+ 30", "130", "Next level" }, new[] { text ("Title"), text ("BonusDiamond"), text ("TotalDiamond"), label ("NextLevel") });
		run ("click NextLevel");
		Assert.Equal ("Level 2", text ("TextLevel"));
		Assert.Null (shown ("GameEnd"));
	}

	[Fact]
	public void AfterALossTheEndPanelPlaysTheLevelAgain () {
		lose ();
		Host.Run (1.6f);
		// A loss pays 10, so 100 becomes 110. Play again replays the level that lose() fought,
		// here level 3, back in Prepare.
		Assert.Equal (new[] { "<color=red>Level failed !</color>", "+ 10", "110", "Play again" }, new[] { text ("Title"), text ("BonusDiamond"), text ("TotalDiamond"), label ("NextLevel") });
		run ("click Play again");
		Assert.Equal ("Level 3", text ("TextLevel"));
		Assert.Equal (GameState.Prepare, GameController.Instance.CurrentState);
	}

	[Fact]
	public void HomeLeadsToTheMainMenuAndALaterLevelHasAFreshCanvas () {
		load ("lv1");
		GameplayCanvas old = GameplayCanvas.Instance;
		run ("click Home");
		Host.Run (0.6f);
		Assert.Equal ("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		// The overloaded == counts a destroyed object as null, so this checks that the old canvas
		// was destroyed; Assert.Null would only test the reference.
		Assert.True (old == null);
		run ("scene lv1");
		Assert.Equal ("Level 1", text ("TextLevel"));
		Assert.Equal ("MainMenu", SceneUtils.LastSceneName);
	}

	[Fact]
	public void DiamondsAndTheLevelWonOutliveARestart () {
		win ();
		restart ("lv2");
		Assert.Equal (130, diamonds);
		Assert.Null (shown ("GameLock"));
	}
}
