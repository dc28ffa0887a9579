using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Survives scene loads, so level reloads keep the same canvas and its event subscribers.
/// </summary>
public class GameplayCanvas : MonoBehaviour {

    #region Properties

    /// <summary>
    /// The reload level delegate.
    /// </summary>
    /// <param name="level">Level.</param>
    public delegate void ReloadLevelDelegate(int level);

    public static GameplayCanvas Instance {get; private set;}

	public TouchManager TouchingManager {
		get { return m_TouchManager; }
	}

	/// <summary>
	/// Touch event
	/// </summary>
	[SerializeField]
	private TouchManager m_TouchManager;

	/// <summary>
	/// The item container
	/// </summary>
	[SerializeField]
	private RectTransform m_ItemContainer;


	/// <summary>
	/// The card template.
	/// </summary>
	[SerializeField]
	private SoldierCard m_CardTemplate;

	/// <summary>
	/// For move/hide top menu
	/// </summary>
	[SerializeField]
	private Transform m_TopMenu;

	/// <summary>
	/// For show/hide sub menu
	/// </summary>
	[SerializeField]
	private Transform m_SubMenu;

	/// <summary>
	/// The top position when show menu
	/// </summary>
    [SerializeField]
	private Transform m_TopMenuShowPos;

	/// <summary>
	/// The top position when hide menu
	/// </summary>
	[SerializeField]
	private Transform m_TopMenuHidePos;
		
	/// <summary>
	/// The sub position when show menu
	/// </summary>
	[SerializeField]
	private Transform m_SubMenuShowPos;

	/// <summary>
	/// The sub position when hide menu
	/// </summary>
	[SerializeField]
	private Transform m_SubMenuHidePos;

	/// <summary>
	/// The game end.
	/// </summary>
	[SerializeField]
	private GameObject m_GameEnd;

	/// <summary>
	/// The game lock.
	/// </summary>
	[SerializeField]
	private GameObject m_GameLock;
	
	/// <summary>
	/// The button show hide top menu.
	/// </summary>
	[SerializeField, Header ("Buttons")]
	private Transform m_ButtonShowHideTopMenu;

	/// <summary>
	/// The button show hide sub menu.
	/// </summary>
	[SerializeField]
	private Transform m_ButtonShowHideSubMenu;

	/// <summary>
	/// The button play.
	/// </summary>
	[SerializeField]
	private Button m_ButtonPlay;

	/// <summary>
	/// The text level.
	/// </summary>
	[SerializeField, Header ("Bottom Menu")]
	private Text m_TextLevel;

    /// <summary>
    /// The text level for lock screen.
    /// </summary>
    [SerializeField]
    private Text m_TextLevelLock;

	/// <summary>
	/// The text meat count.
	/// </summary>
	[SerializeField]
	private Text m_TextMeatCount;

	/// <summary>
	/// The text soldier count.
	/// </summary>
	[SerializeField]
	private Text m_TextSoldierCount;

	private int m_CurrentLevel;

	private List<SoldierCard> m_ListSoldierCard = new List<SoldierCard>();

	#endregion
	
	/// <summary>
	/// Unity's null check treats the destroyed object as null, so the next gameplay scene's canvas
	/// becomes the instance.
	/// </summary>
	public static void destroyInstance() {
		DestroyObject (Instance.gameObject);
	}

	/// <summary>
	/// The first canvas is kept. Copies that arrive with later scene loads destroy themselves.
	/// </summary>
	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyObject(gameObject);
		}
	}

	void Start () {
        // Load data
        SoldierInfoModel[] models = external.Singleton<ModelManager>.getInstance().SoldierArray;

		foreach (SoldierInfoModel model in models) {
			// Soldiers with an ID of 100 or more get no card and cannot be picked.
			if (model.ID >= 100) {
				continue;
			}

			// Passing false keeps the template's local layout inside the container.
			SoldierCard item = Instantiate<SoldierCard>(m_CardTemplate, m_ItemContainer, false);
			item.updateData(model, onSelectCard);
			m_ListSoldierCard.Add(item);
		}
		
		initUI ();

		TouchingManager.OnTouchBegan += onTouchOnMap;
	}

	void OnDestroy() {
		TouchingManager.OnTouchBegan -= onTouchOnMap;
	}

	private void initUI() {
		m_ItemContainer.gameObject.SetActive (true);
		// The template stays hidden so it is not shown as a card itself.
		m_CardTemplate.gameObject.SetActive (false);

		// Back from win screen
		m_GameEnd.SetActive (true);

		// Back from lock screen
		m_GameLock.SetActive (true);

		// Both panels end up hidden whatever state they were left in.
		m_GameEnd.SetActive (false);
		m_GameLock.SetActive (false);

		// Relies on GameLevelBase having set Instance in its Awake before this Start runs.
		m_CurrentLevel = GameLevelBase.Instance.CurrentLevel;

		updateTextLevel ();

		resetSoldierCard ();
	}

	private void onTouchOnMap(Vector2 position) {

	}

	public void updateSoldierCount(int count, int maxCount) {
		m_TextSoldierCount.text = count + "/" + maxCount;
	}

	public void updateMeat(int meat, int maxMeatCount) {
		// Shows the meat that is left: a limit of 100 with 35 used shows "65".
		m_TextMeatCount.text = (maxMeatCount - meat).ToString();
	}

	public void setButtonPlayEnabled(bool enabled) {
		m_ButtonPlay.gameObject.SetActive (enabled);
		m_ButtonPlay.interactable = enabled;
	}

    public event ReloadLevelDelegate OnLevelReloaded;

    #region Bottom Menu

    /// <summary>
    /// Previouses the level.
    /// </summary>
    public void previousLevel () {
		// Kept within 1 to 20, the same range that loadLevel accepts.
		if (m_CurrentLevel > 1) {
			m_CurrentLevel --;
            reloadLevel (false);
		}
	}

	/// <summary>
	/// Nexts the level.
	/// </summary>
	public void nextLevel () {
		if (m_CurrentLevel < 20) {
			m_CurrentLevel++;
            reloadLevel (false);
        }
	}

    /// <summary>
    /// Reloads the level.
    /// </summary>
    /// <param name="enablePlayBtn">If true, enable play button</param>
    public void reloadLevel(bool enablePlayBtn = false) {
        // Subscribers handle the change: GameLevelBase loads the scene and the purchase buttons
        // reset.
        if (OnLevelReloaded != null) {
            OnLevelReloaded (m_CurrentLevel);
        }
        updateTextLevel();
        showTopMenu();
        showBottomMenu();
        resetSoldierCard();

        if (enablePlayBtn) {
            m_ButtonPlay.gameObject.SetActive(true);
        }
    }

    public void setLockScreenEnabled(bool enabled) {
        m_GameLock.SetActive(enabled);
        m_TextLevel.gameObject.SetActive(!enabled);
    }

	public void endGame() {
		StartCoroutine(EndGameDelay());
	}

    private void updateTextLevel() {
        // The normal label and the lock screen label always show the same level.
        m_TextLevel.text = m_TextLevelLock.text = "Level " + m_CurrentLevel;
    }

	private IEnumerator EndGameDelay() {
		// The end panel and the fullscreen ad check wait 1.5 s after the fight ends.
		yield return new WaitForSeconds(1.5f);
		m_GameEnd.SetActive (true);
        external.Singleton<AdmobControler>.getInstance().CheckShowFullscreen();
	}

	/// <summary>
	/// Resets the soldier card.
	/// </summary>
	private void resetSoldierCard() {
		foreach (SoldierCard card in m_ListSoldierCard) {
			card.unSelect ();
		}
		// Always selects the first card, so at least one card must exist.
		m_ListSoldierCard [0].onSelect ();
	}

	private void onSelectCard(int soldierID, bool isSelect) {
		if (isSelect) {
			GameLevelBase.Instance.setSelectSoldierID (soldierID);
		} else {
			// Deselecting sets the ID to 0, so touches place nothing until another card is chosen.
			GameLevelBase.Instance.setSelectSoldierID (0);
		}

		// Keeps only one card selected at a time.
		foreach (SoldierCard card in m_ListSoldierCard) {
			if (card.HeroID != soldierID) {
				card.unSelect ();
			}
		}
	}

	#endregion

    #region Buttons

    public void onButtonPlay () {
		// can not press button anymore
		m_ButtonPlay.gameObject.SetActive (false);
		
		hideTopMenu();
		hideBottomMenu();
		GameLevelBase.Instance.startGame ();
	}

	public void onClearSoldier () {
		m_ButtonPlay.interactable = false;
		GameLevelBase.Instance.clearAllSoldier ();
	}

	public void onBackHome () {
		destroyInstance ();
		SceneUtils.loadScene (SceneConfig.SceneEnum.MainMenu.ToString ());
	}

	public void onButtonShowHideTopMenu () {
		// A negative y scale marks the menu as shown; topMenuStopMoving sets it.
		if (m_ButtonShowHideTopMenu.localScale.y < 0) {
			hideTopMenu ();
		} else {
			showTopMenu ();
		}
	}

	private void hideTopMenu () {
		moveMenu (m_TopMenu, m_TopMenuHidePos.position, topMenuStopMoving);
	}

	private void showTopMenu () {
		moveMenu (m_TopMenu, m_TopMenuShowPos.position, topMenuStopMoving);
	}

	private void topMenuStopMoving () {
		Vector3 scale = m_ButtonShowHideTopMenu.localScale;
		// A squared distance under 10, about 3.16 units, counts as being at the show position.
		if (Vector3.SqrMagnitude (m_TopMenu.transform.position - m_TopMenuShowPos.position) < 10f) {
			scale.y = -1f;
		} else {
			scale.y = 1f;
		}
		m_ButtonShowHideTopMenu.localScale = scale;
	}

	public void onButtonShowHideSubMenu () {
		// A rotation of 90 degrees marks the sub menu as shown; bottomMenuStopMoving sets it.
		if (Mathf.Approximately(m_ButtonShowHideSubMenu.localEulerAngles.z,  90f)) {
			hideBottomMenu ();
		} else {
			showBottomMenu ();
		}
	}

	private void showBottomMenu () {
		moveMenu (m_SubMenu, m_SubMenuShowPos.position, bottomMenuStopMoving);
	}

	private void hideBottomMenu () {
		moveMenu (m_SubMenu, m_SubMenuHidePos.position, bottomMenuStopMoving);
	}

	private void bottomMenuStopMoving () {
		Vector3 euler = m_ButtonShowHideSubMenu.localEulerAngles;
		if (Vector3.SqrMagnitude (m_SubMenu.transform.position - m_SubMenuShowPos.position) < 10f) {
			euler.z = 90f;
		} else {
			euler.z = -90f;
		}
		m_ButtonShowHideSubMenu.localEulerAngles = euler;
		 
		// The toggle is hidden during a fight.
		m_ButtonShowHideSubMenu.gameObject.SetActive (GameController.Instance.CurrentState != GameState.Playing);
	}

	#endregion

	#region Animate

	private void moveMenu(Transform transform, Vector3 position, TweenCallback onComplete = null) {
		// Killing first lets a new move replace one still in flight. Snapping keeps the positions
		// on whole units.
		transform.DOKill ();
		transform.DOMove (position, 0.3f, true)
			.OnComplete (onComplete);
	}

	public void animateTextMeat() {
		m_TextMeatCount.transform.DOKill ();
		// Resetting the scale before the pulse keeps taps in quick succession from compounding it.
		m_TextMeatCount.transform.localScale = Vector3.one;
		m_TextMeatCount.transform.DOScale (Vector3.one * 1.5f, 0.2f).SetLoops (2, LoopType.Yoyo);
	}

	public void animteTextSoldierCount() {
		m_TextSoldierCount.transform.DOKill ();
		m_TextSoldierCount.transform.localScale = Vector3.one;
		m_TextSoldierCount.transform.DOScale (Vector3.one * 1.5f, 0.2f).SetLoops (2, LoopType.Yoyo);
	}
	#endregion
}
