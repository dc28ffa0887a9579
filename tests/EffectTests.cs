/*
 * Checks frame animation, the enemy totals that DesignCalculate works out for lv5 and the spinning
 * diamond shine, stepping time through the test host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest {
	/// <summary>
	/// Builds a bare animator over three frames, frame_0 to frame_2, on an object that already has
	/// a SpriteRenderer for it to draw into.
	/// </summary>
	static SingleAnimator animate (bool loop) {
		SingleAnimator animator = new GameObject ("Animator", typeof(SpriteRenderer)).AddComponent<SingleAnimator> ();
		animator.sprites = Views.frames ("Effects/frame", 3);
		animator.is_loop = loop;
		Host.Validate (animator);
		return animator;
	}

	static string frame (SingleAnimator animator) { return animator.GetComponent<SpriteRenderer> ().sprite.name; }

	[Fact]
	public void AOneShotAnimationStopsOnItsLastFrame () {
		SingleAnimator animator = animate (false);
		Host.Run (0.2f);
		Assert.Equal ("frame_2", frame (animator));
		Host.Run (1f);
		Assert.Equal ("frame_2", frame (animator));
	}

	[Fact]
	public void ALoopingAnimationWrapsRound () {
		SingleAnimator animator = animate (true);
		Host.Run (0.3f);
		// A one-shot reaches the last frame by 0.2 s, so by 0.3 s a loop has passed that frame and
		// wrapped back to frame_0.
		Assert.Equal ("frame_0", frame (animator));
	}

	[Fact]
	public void DesignCalculateTotalsALevelsEnemies () {
		load ("lv5");
		DesignCalculate design = find<DesignCalculate> ();
		Host.Validate (design);
		Assert.Equal (new object[] { 75, 5, 128f, 3 }, new[] { "m_enemyMeat", "m_enemyCount", "m_enemyDamagePerSec", "m_averangeDefence" }.Select (f => Host.Get (design, f)));
	}

	[Fact]
	public void TheDiamondShineSpins () {
		load ("lv1");
		Transform shine = Host.All<AutoRotate> () [0].transform;
		GameplayCanvas.Instance.endGame ();
		Host.Run (1.75f);
		// The angle is read after wrapping into 0 to 360 degrees and compared to 3 decimal places.
		Assert.Equal (270f, shine.localEulerAngles.z, 3);
	}
}
