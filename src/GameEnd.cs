/*
 * Fills in the end-of-level panel from GameController's state: title, play-button label, bonus
 * text and the current diamond total. While enabled, it listens to UserManager for diamond
 * changes. A change with no delay updates the total at once; a delayed change updates it after the
 * delay with a short scale pulse. The buttons go home, or go to the next level after a win and
 * replay the level after a loss.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using external;

public class GameEnd : MonoBehaviour {
	[SerializeField]
	private Text m_TextTitle;

	[SerializeField]
	private Text m_TextTotalDiamond;

	[SerializeField]
	private Text m_TextBonusDiamond;

	[SerializeField]
	private Text m_TextButtonPlay;

	[SerializeField]
	private Text m_TextButtonBonus;

	bool m_HasInit = false;

	void Start () {
		// OnEnable runs first but returns early when GameController is missing, so Start tries
		// again only in that case.
		if (!m_HasInit) {
			init();
		}
	}
	
	void OnEnable () {
		init();
	}

	void OnDisable () {
		Singleton<UserManager>.getInstance().OnDiamondChanged -= onDiamondChanged;
	}

	/// <summary>
	/// Each successful call subscribes once, and OnDisable removes it, so enabling the panel
	/// several times never doubles the handler.
	/// </summary>
	void init () {
		if (GameController.Instance == null) {
			return;
		}

		m_HasInit = true;

		if (GameController.Instance.CurrentState == GameState.End_Win) {
			m_TextTitle.text = "Level completion !";
			m_TextButtonPlay.text = "Next level";
			// This bonus number is only shown on the panel; nothing here adds it to the balance.
			m_TextBonusDiamond.text = "+ " + 30;
		} else {
			m_TextTitle.text = "<color=red>Level failed !</color>";
			m_TextButtonPlay.text = "Play again";
			m_TextBonusDiamond.text = "+ " + 10;
		}
		m_TextTotalDiamond.text = Singleton<UserManager>.getInstance().CurrentDiamond.ToString();
		Singleton<UserManager>.getInstance().OnDiamondChanged += onDiamondChanged;
	}

	void onDiamondChanged (int diamond, float delay = 0f) {
		// Any delay below Mathf.Epsilon counts as instant; only a real delay, such as
		// AddDiamondBtn's 1.2 seconds, starts the animation.
		if (delay < Mathf.Epsilon) {
			m_TextTotalDiamond.text = diamond.ToString();
		} else {
			StartCoroutine(coroutineAnimateDiamondText(diamond, delay));
		}
	}

	IEnumerator coroutineAnimateDiamondText (int diamond, float delay) {
		yield return new WaitForSeconds(delay);
		m_TextTotalDiamond.text = diamond.ToString();
		// Stops any pulse still running and resets the scale, so quick repeated changes don't grow
		// the text past 1.5 times.
		m_TextTotalDiamond.transform.DOKill ();
		m_TextTotalDiamond.transform.localScale = Vector3.one;
		// Two yoyo loops scale the text up over 0.2 seconds and back over 0.2 seconds, so it
		// returns to its normal size.
		m_TextTotalDiamond.transform.DOScale (Vector3.one * 1.5f, 0.2f).SetLoops (2, LoopType.Yoyo);
	}

	public void onBtnHome () {
		// The gameplay canvas is destroyed before the main menu loads, so it does not carry over
		// into that scene.
		GameplayCanvas.destroyInstance ();
		SceneUtils.loadScene (SceneConfig.SceneEnum.MainMenu.ToString(), 0.5f, null);
	}

	public void onBtnNextLevel () {
		if (GameController.Instance.CurrentState == GameState.End_Win) {
			GameplayCanvas.Instance.nextLevel ();
		} else {
			GameplayCanvas.Instance.reloadLevel (true);
		}
		// Hides the panel after the level change starts; OnDisable then removes the diamond
		// listener.
		gameObject.SetActive(false);
	}
}
