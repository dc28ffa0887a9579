/*
 * Purchase button for product "com.unlock.gold1". On a successful purchase it raises
 * GameLevelBase.MaxMeat by m_valueAdd, refreshes the counters and marks itself purchased through
 * the base Disable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using EpicBattle;

/// <summary>
/// Add max meat to World base
/// </summary>
public class AddCoinIAPBtn : IAPButton {

	protected override void OnValidate() {
		base.OnValidate ();
		m_ProductID = "com.unlock.gold1";
	}

	protected override void OnBtn() {
		// Once Disable has run, further clicks do nothing until Reset.
		if (m_HasPurchased) {
			return;
		}
		
		Purchaser.Instance.BuyGold (delegate (int heroID, bool success) {
			if (success) {
				handleSuccessCase();
			} else {
				Popup.showPopup("Error", "Add gold failed!");
			}
		});
	}

	private void handleSuccessCase() {
		GameLevelBase world = FindObjectOfType<GameLevelBase> ();
		world.MaxMeat += m_valueAdd;
		world.updateMeatAndSoldierCount ();
		Disable ();
	}
}
