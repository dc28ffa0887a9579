using UnityEngine;
using System.Collections.Generic;

public class SoldierUtils : MonoBehaviour {
	public static SoldierUtils Instance { get; private set; }
	[SerializeField]
	private List<Sprite> m_SoldierSprites;

	[SerializeField]
	private List<Sprite> m_CardSprites;

	[SerializeField]
	private List<Sprite> m_CardLockSprites;

	[SerializeField]
	private bool m_SetupComplete = false;

	void Awake() {
		if(Instance == null) {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyObject(gameObject);
		}
	}

	public Sprite getSoldierCardSprite(int soldierID, bool isLock = false) {
		if (isLock) {
			return m_CardLockSprites [soldierID - 1];
		} else {
			return m_CardSprites [soldierID - 1];
		}
	}

	public Sprite getSoldierSprite (int soldierID) {
		return m_SoldierSprites [soldierID - 1];
	}

	public static SoldierComponent spawnHero (int heroID) {
		return GameObject.Instantiate(Resources.Load<SoldierComponent>("Units/Hero_" + heroID.ToString("D2")));
	}

	#region editor methods
#if UNITY_EDITOR
	void OnValidate() {
		Reset ();
	}

	void Reset () {
		
	}
#endif
	#endregion
}
