/*
 * The prefabs under Prefabs/: the popup, the loading screen, the hero spawn effect and the flying
 * diamond.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs {
	public static GameObject Popup () {
		GameObject go = Views.panel ("Popup", null);
		Popup popup = go.AddComponent<Popup> ();
		Host.Set (popup, "m_TextTitle", Views.text ("Title", go));
		Host.Set (popup, "m_TextContent", Views.text ("Content", go));
		// Three generic buttons, PopupButton1 to PopupButton3, with empty labels and no handlers.
		Button[] buttons = new Button[3];
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i] = Views.button ("PopupButton" + (i + 1), go, "");
		}
		Host.Set (popup, "m_Buttons", buttons);
		return go;
	}

	public static GameObject Loading () {
		GameObject go = Views.panel ("Loading", null);
		CanvasGroupFadeEffect fade = go.AddComponent<CanvasGroupFadeEffect> ();
		// The CanvasGroup sits on the loading screen's own root, so the fade covers the whole
		// screen.
		Host.Set (fade, "m_CanvasGroup", go.AddComponent<CanvasGroup> ());
		Host.Set (go.AddComponent<Loading> (), "m_CanvasFadeEffect", fade);
		Views.text ("Text", go, "Loading...");
		return go;
	}

	public static GameObject EffectSpawnHero () {
		// A plain scene object with a sprite renderer, not a UI node.
		GameObject go = new GameObject ("EffectSpawnHero");
		go.AddComponent<SpriteRenderer> ();
		SingleAnimator animator = go.AddComponent<SingleAnimator> ();
		// The six frames spawn_0 to spawn_5 at 12 frames per second take 0.5 seconds, the same as
		// the effect's m_Duration.
		animator.sprites = Views.frames ("Prefabs/spawn", 6);
		animator.speed = 1f;
		animator.framesPerSecond = 12f;
		Host.Set (go.AddComponent<SoldierSpawnEffect> (), "m_Duration", 0.5f);
		return go;
	}

	public static GameObject FlyingDiamond () {
		GameObject go = Views.image ("FlyingDiamond", null, "Prefabs/diamond").gameObject;
		go.AddComponent<FlyingDiamond> ();
		return go;
	}
}
