/*
 * Keeps the player's diamonds, hero unlocks and level progress in PlayerPrefs. Every key is the
 * MD5 hex of a short label. Diamond changes are saved at once and then raise OnDiamondChanged,
 * passing along a delay that listeners such as GameEnd use to time their display. Unlock checks
 * call ModelManager, so hero stats must be loaded before any hero is queried.
 */
using UnityEngine;
using System.Collections.Generic;
using external;
using System.Security.Cryptography;
using System.Text;

public class UserManager : Singleton<UserManager> {
	public delegate void DiamondDelegate (int diamond, float delay = 0f);
	/// <summary>
	/// The delay is only forwarded to listeners; the balance itself always changes at once.
	/// </summary>
	public event DiamondDelegate OnDiamondChanged;

	int m_CurrentDiamond;

	void Awake () {
		// On a device with no saved balance, the player starts with 100 diamonds.
		m_CurrentDiamond = PlayerPrefs.GetInt (KeyForDiamond (), 100);
	}

	public int CurrentDiamond {
		get { return m_CurrentDiamond; }
	}

	public bool AddDiamond (int amount, float delay = 0f) {
		// Negative amounts are rejected so this method can never lower the balance.
		if (amount >= 0) {
			m_CurrentDiamond += amount;
			PlayerPrefs.SetInt (KeyForDiamond (), m_CurrentDiamond);
			PlayerPrefs.Save ();

			if (OnDiamondChanged != null) {
				OnDiamondChanged (m_CurrentDiamond, delay);
			}
			return true;
		}
		return false;
	}

	public bool UseDiamond (int amount, float delay = 0f) {
		// The spend fails unless the whole amount is available, so the balance never drops below
		// zero. For example, a balance of 50 and a cost of 80 returns false and leaves 50.
		if (amount >= 0 && m_CurrentDiamond >= amount) {
			m_CurrentDiamond -= amount;
			PlayerPrefs.SetInt (KeyForDiamond (), m_CurrentDiamond);
			PlayerPrefs.Save ();

			if (OnDiamondChanged != null) {
				OnDiamondChanged (m_CurrentDiamond, delay);
			}
			return true;
		}
		return false;
	}

	public bool IsHeroDefaultUnlocked (int heroID) {
		// A hero whose unlock cost is 0 counts as unlocked with no saved flag.
		return Singleton<ModelManager>.getInstance().SoldierInfoByID(heroID).CostUnlock == 0;
	}

	public bool IsHeroUnlocked (int heroID) {
		if (IsHeroDefaultUnlocked (heroID)) {
			return true;
		}
		string key = KeyForHero (heroID);
		int isUnlock = PlayerPrefs.GetInt (key, 0);
		// Any nonzero stored value counts as unlocked; UnlockHero writes 1.
		return isUnlock != 0;
	}

	public void UnlockHero (int heroID) {
		string key = KeyForHero (heroID);
		PlayerPrefs.SetInt (key, 1);
		PlayerPrefs.Save ();
	}

	public List<int> ListLockedHero () {
		List<int> listLockedHero = new List<int> ();

		SoldierInfoModel[] soldierArray = Singleton<ModelManager> .getInstance ().SoldierArray;
		foreach (SoldierInfoModel model in soldierArray) {
			// Heroes unlocked by default are excluded, and the result follows the order of
			// ModelManager's dictionary values.
			if (model.CostUnlock != 0 && !IsHeroUnlocked (model.ID)) {
				listLockedHero.Add (model.ID);
			}
		}
		return listLockedHero;
	}

	private string KeyForHero(int heroID) {
		return md5("hero" + heroID);
	}
	
	private string KeyForLevel() {
		return md5("level");
	}
	
	private string KeyForDiamond() {
		return md5("diamond");
	}

	/// <summary>
	/// Turns the 16-byte hash into 32 uppercase hex characters, two per byte.
	/// </summary>
	private string md5(string text) {
		using (MD5 md5Hash = MD5.Create())
		{
			byte[] data = Encoding.ASCII.GetBytes(text);
			byte[] hashBytes = md5Hash.ComputeHash(data);

			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < hashBytes.Length; i++)
			{
				builder.Append(hashBytes[i].ToString("X2"));
			}
			return builder.ToString();
		}
	}

	public void WinLevel (int level) {
		string key = KeyForLevel();
		// Keeps the highest level won, so winning a lower level again locks nothing.
		PlayerPrefs.SetInt(key, Mathf.Max(level, PlayerPrefs.GetInt(key, 0)));
		PlayerPrefs.Save ();
	}

	public int MaxWonLevel() {
		string key = KeyForLevel();
		int level = PlayerPrefs.GetInt(key, 0);

		// The reported level is capped at 20; a stored 25 reads back as 20, and a missing key
		// reads as 0.
		return Mathf.Min(20, level);
	}
}
