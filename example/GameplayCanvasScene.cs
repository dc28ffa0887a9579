/*
 * The gameplay canvas of the lvN scenes: top menu, sub menu with the hero cards and bonus buttons,
 * Play, the end panel and the lock screen, each button wired as the scene wires it.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GameplayCanvasScene {
	/// <summary>
	/// Builds the whole canvas under one root UI node and passes each part to GameplayCanvas,
	/// SoldierCard, GameEnd and GameLock through Host.Set under the field names they read. The
	/// GameplayCanvas is added first because the buttons made later take its methods as click
	/// handlers.
	/// </summary>
	public static void build () {
		GameObject canvas = Views.panel ("GameplayCanvas", null);
		GameplayCanvas gameplay = canvas.AddComponent<GameplayCanvas> ();
		Host.Set (gameplay, "m_TouchManager", canvas.AddComponent<TouchManager> ());

		// The top menu starts at y = 6, the same spot as its show marker, and its hide marker sits
		// 4 units higher at y = 10; the sub menu mirrors this at -6 and -10.
		GameObject top = Views.panel ("TopMenu", canvas, 0f, 6f);
		Host.Set (gameplay, "m_TopMenu", top.transform);
		Host.Set (gameplay, "m_TopMenuShowPos", Views.panel ("TopMenuShow", canvas, 0f, 6f).transform);
		Host.Set (gameplay, "m_TopMenuHidePos", Views.panel ("TopMenuHide", canvas, 0f, 10f).transform);
		Host.Set (gameplay, "m_TextLevel", Views.text ("TextLevel", top));
		Views.button ("Prev", top, "<", gameplay.previousLevel);
		Views.button ("Next", top, ">", gameplay.nextLevel);
		Views.button ("Home", top, "Home", gameplay.onBackHome);
		// Both toggles hang from the canvas, not from their menus, so moving a menu's transform
		// leaves its toggle in place. This one is flipped vertically by a -1 y scale, and the sub
		// menu's toggle is turned 90 degrees.
		Transform topToggle = Views.button ("TopMenuToggle", canvas, "Top menu", gameplay.onButtonShowHideTopMenu).transform;
		topToggle.localScale = new Vector3 (1f, -1f, 1f);
		Host.Set (gameplay, "m_ButtonShowHideTopMenu", topToggle);

		GameObject sub = Views.panel ("SubMenu", canvas, 0f, -6f);
		Host.Set (gameplay, "m_SubMenu", sub.transform);
		Host.Set (gameplay, "m_SubMenuShowPos", Views.panel ("SubMenuShow", canvas, 0f, -6f).transform);
		Host.Set (gameplay, "m_SubMenuHidePos", Views.panel ("SubMenuHide", canvas, 0f, -10f).transform);
		Transform subToggle = Views.button ("SubMenuToggle", canvas, "Sub menu", gameplay.onButtonShowHideSubMenu).transform;
		subToggle.localEulerAngles = new Vector3 (0f, 0f, 90f);
		Host.Set (gameplay, "m_ButtonShowHideSubMenu", subToggle);

		GameObject cards = Views.panel ("Cards", sub);
		Host.Set (gameplay, "m_ItemContainer", cards.transform);
		// A single card is built as the template kept in m_CardTemplate. It gets no click handler
		// here, since SoldierCard.updateData adds its own.
		Button card = Views.button ("Card", cards, "");
		SoldierCard soldierCard = card.gameObject.AddComponent<SoldierCard> ();
		Host.Set (soldierCard, "m_Button", card);
		Host.Set (soldierCard, "m_Image", card.gameObject.AddComponent<Image> ());
		// At this point the card's only Text is the Label child made by Views.button, so the name
		// text is that label; the Meat and Selected texts are added after it.
		Host.Set (soldierCard, "m_TextName", card.GetComponentInChildren<Text> ());
		Host.Set (soldierCard, "m_TextMeat", Views.text ("Meat", card.gameObject));
		Host.Set (soldierCard, "m_Selected", Views.text ("Selected", card.gameObject, "(selected)").gameObject);
		Host.Set (gameplay, "m_CardTemplate", soldierCard);
		Views.text ("MeatLabel", sub, "Meat left");
		Host.Set (gameplay, "m_TextMeatCount", Views.text ("TextMeat", sub));
		Views.text ("SoldierLabel", sub, "Heroes");
		Host.Set (gameplay, "m_TextSoldierCount", Views.text ("TextSoldierCount", sub));
		Views.button ("Clear", sub, "Clear", gameplay.onClearSoldier);
		// Each call adds a video button and a purchase button in their own panel, e.g.
		// AddMeatBonus holding AddMeat and AddMeatIAP.
		bonus<AddCoinBtn, AddCoinIAPBtn> ("AddMeat", sub);
		bonus<AddHeadCntBtn, AddHeadCntIAPBtn> ("AddHeadCount", sub);
		Host.Set (gameplay, "m_ButtonPlay", Views.button ("Play", canvas, "Play", gameplay.onButtonPlay));

		Host.Set (gameplay, "m_GameEnd", gameEnd (canvas));
		// The lock screen's level text is held by GameplayCanvas, not by GameLock, whose only
		// wiring is the OK handler.
		GameObject gameLock = Views.panel ("GameLock", canvas);
		GameLock locked = gameLock.AddComponent<GameLock> ();
		Host.Set (gameplay, "m_TextLevelLock", Views.text ("TextLevelLock", gameLock));
		Views.text ("LockMessage", gameLock, "This level is locked");
		Views.button ("OK", gameLock, "OK", locked.onButtonOK);
		Host.Set (gameplay, "m_GameLock", gameLock);
	}

	/// <summary>
	/// A rewarded-video button with its purchase button beside it; the editor filled their fields
	/// through OnValidate.
	/// </summary>
	static void bonus<TVideo, TPurchase> (string name, GameObject parent) where TVideo : Component where TPurchase : Component {
		GameObject pair = Views.panel (name + "Bonus", parent);
		Host.Validate (Views.button (name, pair, "").gameObject.AddComponent<TVideo> ());
		Button purchase = Views.button (name + "IAP", pair, "");
		Views.text ("Price", purchase.gameObject);
		TPurchase iap = purchase.gameObject.AddComponent<TPurchase> ();
		// m_Check is set before the purchase button is validated, so that call already sees it.
		Host.Set (iap, "m_Check", Views.panel ("Check", purchase.gameObject));
		Host.Validate (iap);
	}

	static GameObject gameEnd (GameObject canvas) {
		GameObject panel = Views.panel ("GameEnd", canvas);
		GameEnd end = panel.AddComponent<GameEnd> ();
		Host.Set (end, "m_TextTitle", Views.text ("Title", panel));
		Views.text ("DiamondLabel", panel, "Diamonds");
		// Kept in a local because the same text is also handed to the flying diamonds as their
		// m_target.
		Text total = Views.text ("TotalDiamond", panel);
		Host.Set (end, "m_TextTotalDiamond", total);
		Host.Set (end, "m_TextBonusDiamond", Views.text ("BonusDiamond", panel));
		Button next = Views.button ("NextLevel", panel, "", end.onBtnNextLevel);
		Host.Set (end, "m_TextButtonPlay", next.GetComponentInChildren<Text> ());
		Views.button ("EndHome", panel, "Home", end.onBtnHome);

		Button add = Views.button ("AddDiamond", panel, "");
		Host.Set (end, "m_TextButtonBonus", add.GetComponentInChildren<Text> ());
		// The shine is a child image of the AddDiamond button; it carries an AutoRotate and is
		// passed to the button as m_Effect.
		GameObject shine = Views.image ("Shine", add.gameObject, "Prefabs/shine").gameObject;
		shine.AddComponent<AutoRotate> ();
		AddDiamondBtn addDiamond = add.gameObject.AddComponent<AddDiamondBtn> ();
		Host.Validate (addDiamond);
		Host.Set (addDiamond, "m_Effect", shine);
		// The flying diamonds sit under the end panel and are handed to AddDiamondBtn as m_anim.
		FlyingDiamondInitor flying = Views.panel ("FlyingDiamonds", panel).AddComponent<FlyingDiamondInitor> ();
		Host.Set (flying, "m_target", total.transform);
		Host.Set (flying, "m_prefab", Resources.Load<FlyingDiamond> ("Prefabs/FlyingDiamond"));
		Host.Set (addDiamond, "m_anim", flying);
		// m_GameEnd receives the panel object, not its GameEnd component.
		return panel;
	}
}
