/*
 * Runs the preparation phase of a level: touches place or remove heroes within the meat budget
 * (MaxMeat) and the hero cap (MaxSoldierCount). After each change it pushes the remaining meat,
 * hero count and play-button state to GameplayCanvas. Start hooks the canvas's touch-end and
 * level-reload events, and OnDestroy unhooks them, since the canvas outlives the level scene.
 * startGame clears the selected hero and hands control to GameController.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using external;

public class GameLevelBase : MonoBehaviour {
	#region Properties

	[SerializeField]
	private int 							m_CurrentLevel;

	[SerializeField]
	public int 								MaxSoldierCount = 10;

	[SerializeField, ReadOnly]
	private int 							m_UsedMeat;

	[SerializeField]
	public int 								MaxMeat;

	/// <summary>
	/// Zero means no hero selected and touches place nothing. It starts at 1 and is reset to 0 by
	/// startGame and by card deselection.
	/// </summary>
	private int								m_CurrentSoliderID = 1;
	
	/// <summary>
	/// Heroes placed so far. Its Count is what the hero cap and the play button check.
	/// </summary>
	private List<SoldierComponent>			m_ListHero = new List<SoldierComponent> ();

	private SpriteRenderer					m_Background;

	private SpriteRenderer					m_Boundary;
	/// <summary>
	/// Size of hero sprite 1, used as the hero width in the boundary test.
	/// </summary>
	private Vector3							m_SoldierPickSize = Vector3.zero;
	/// <summary>
	/// Lower end of the z range that heroes get from their screen height.
	/// </summary>
	private float							m_ZorderMin = -0.5f;
	private Camera							m_Camera;

	public static GameLevelBase Instance { get; private set; }

    #endregion

    public int CurrentLevel {
		get { return m_CurrentLevel; }
	}

	protected virtual void Awake() {
		Instance = this;
		m_Camera = Camera.main;
	}

	void Start () {
		Sprite heroSprite = SoldierUtils.Instance.getSoldierSprite (1);
		// The bounds of a single hero sprite stand in for all heroes when testing the boundary.
		m_SoldierPickSize = heroSprite.bounds.size;
		m_Background = Background.Instance.BackgroundSprite;
		m_Boundary = Background.Instance.BoundarySprite;
		// Set before any touch handling, because onTouchEnd ignores touches outside Prepare.
		GameController.Instance.CurrentState = GameState.Prepare;
		updateLockScreen ();
		updateButtonPlay ();
		updateMeatAndSoldierCount ();
		
		AudioManager.SetVolumeBackgroundMusic (0.2f);
		// GameplayCanvas persists across scene loads, so these handlers must be removed in
		// OnDestroy or the canvas would keep calling a destroyed level.
		GameplayCanvas.Instance.TouchingManager.OnTouchEnd += onTouchEnd;
		GameplayCanvas.Instance.OnLevelReloaded += loadLevel;
	}

	void OnDestroy() {
		GameplayCanvas.Instance.TouchingManager.OnTouchEnd -= onTouchEnd;
		GameplayCanvas.Instance.OnLevelReloaded -= loadLevel;
	}

	/// <summary>
	/// Loads the scene by level
	/// </summary>
	/// <param name="level">Level.</param>
	public void loadLevel(int level) {
		// Levels outside 1..20 are ignored. For example, level 3 loads the scene named "lv3".
		if (level >= 1 && level <= 20) {
			m_CurrentLevel = level;
			SceneManager.LoadScene ("lv" + level);
		}
	}

	/// <summary>
	/// Start play game.
	/// </summary>
	public void startGame() {
		m_CurrentSoliderID = 0;
		GameController.Instance.StartGame ();
	}

	#region Logic

	/// <summary>
	/// Sets the current selected soldier ID.
	/// </summary>
	/// <param name="soldierID">Soldier I.</param>
	public void setSelectSoldierID(int soldierID) {
		m_CurrentSoliderID = soldierID;
	}

	public void clearAllSoldier() {
		resetMeat ();
		resetHeadCount ();
		updateButtonPlay ();
		updateMeatAndSoldierCount ();
	}

	/// <summary>
	/// Destroys all placed heroes.
	/// </summary>
	private void resetHeadCount() {
		// Destroys and removes the front hero until the list is empty.
		while (m_ListHero.Count > 0) {
			SoldierComponent hero = m_ListHero [0];
			Destroy (hero.gameObject);
			m_ListHero.RemoveAt (0);
		}
	}

	private void resetMeat() {
		m_UsedMeat = 0;
	}
	
	/// <summary>
	/// Places or removes a hero at the touched position.
	/// </summary>
	public void onTouchEnd(Vector2 position) {
		if (GameController.Instance.CurrentState != GameState.Prepare) {
			return;
		}

		// With no selected hero the touch skips straight to the UI refresh.
		if (m_CurrentSoliderID > 0) {
			Ray ray = m_Camera.ScreenPointToRay (position);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {

				// Not cross pick line 
				if (hit.point.x + m_SoldierPickSize.x / 2 > m_Boundary.bounds.min.x) {
					Debug.LogWarning("Cannot put hero cross the boundary line");
					AudioManager.playEffect("put_hero_error");
					colorBoundary();
					return;
				} else {
					// collide with old one
					if (hit.collider.name.Contains("Hero")) {
						SoldierComponent hero = hit.collider.GetComponent<SoldierComponent>();
						if (m_ListHero.Contains(hero)) {
							m_ListHero.Remove(hero);
							AudioManager.playEffect("remove_hero");
						}

                        SoldierInfoModel model = Singleton<ModelManager>.getInstance().SoldierInfoByID(hero.ID);
						m_UsedMeat = Mathf.Max(0, m_UsedMeat - model.CostBuyMeat);
						
						Destroy(hero.gameObject);
					} else {
						// collide with new one
                        SoldierInfoModel model = Singleton<ModelManager>.getInstance().SoldierInfoByID (m_CurrentSoliderID);

						// check enough meat
						if (model.CostBuyMeat + m_UsedMeat > MaxMeat) {
							Debug.LogWarning ("max meat reach");
							AudioManager.playEffect("put_hero_error");
							GameplayCanvas.Instance.animateTextMeat();
							return;
						} else {

							// check enough soldier
							if (m_ListHero.Count >= MaxSoldierCount) {
								Debug.LogWarning ("max soldier reach");
								AudioManager.playEffect("put_hero_error");
								GameplayCanvas.Instance.animteTextSoldierCount();
								return;
							} else {
								Vector3 pos = hit.point;

								// instance hero object
								SoldierComponent hero = SoldierUtils.spawnHero(m_CurrentSoliderID);

								// calculate z order
								pos.z = Mathf.Lerp(m_ZorderMin, 1, (hit.point.y - m_Background.bounds.min.y) / m_Background.bounds.size.y);

								// set position
								hero.transform.position = pos;

								// update head right for sort head count
								hero.HeadRight = true;

								// hidden until the spawn effect ends
								hero.gameObject.SetActive(false);
								
								// update model info
								m_ListHero.Add(hero);

								// spawn hero effect
								SoldierSpawnEffect effect = Instantiate<SoldierSpawnEffect> (Resources.Load<SoldierSpawnEffect> ("Prefabs/EffectSpawnHero"));
								effect.transform.position = pos + Config.EFFECT_DELTA_POSITION;
								effect.showEffect(() => hero.gameObject.SetActive(true));

								// update info
								m_UsedMeat += model.CostBuyMeat;

								// play effect sound
								AudioManager.playEffect("put_hero");
							}
						}
					}
					
					Debug.Log ("Move item to " + hit.point);
				}
			}
		}
		// Reached by every path that does not return early (removal, placement, no selection or a
		// missed raycast), so the counters always reflect the list.
		updateButtonPlay ();
		updateMeatAndSoldierCount ();
	}

	#endregion

	#region Update UI

	private void updateLockScreen() {
		// lock screen only when level is not unlocked yet
		if (m_CurrentLevel <= Singleton<UserManager>.getInstance().MaxWonLevel() + 1) {
			GameplayCanvas.Instance.setLockScreenEnabled(false);
		} else {
			GameplayCanvas.Instance.setLockScreenEnabled(true);
		}
	}

	private void updateButtonPlay() {
		GameplayCanvas.Instance.setButtonPlayEnabled (m_ListHero.Count > 0);
	}

	public void updateMeatAndSoldierCount() {
		// The canvas displays MaxMeat minus used meat, so it shows the meat still available.
		GameplayCanvas.Instance.updateMeat (m_UsedMeat, MaxMeat);
		GameplayCanvas.Instance.updateSoldierCount (m_ListHero.Count, MaxSoldierCount);
	}

	#endregion

	#region Animate

	private void colorBoundary() {
		// Killing the previous tween and resetting alpha to 1 lets repeated errors restart the
		// flash. The yoyo fades to 0 and back to 1 over two 0.1-second loops.
		m_Boundary.DOKill ();
		Color color = m_Boundary.color;
		color.a = 1f;
		m_Boundary.color = color;
		m_Boundary.DOFade (0, 0.1f).SetLoops (2, LoopType.Yoyo);
	}
	#endregion
}
