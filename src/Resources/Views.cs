/*
 * Small helpers that put the game's views together in code: plain and UI nodes, texts, buttons and
 * blank placeholder art.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Views {
	public static GameObject node (string name, GameObject parent, float x = 0f, float y = 0f, bool ui = false) {
		// UI nodes get a RectTransform from the start, and other nodes a plain Transform.
		GameObject go = ui ? new GameObject (name, typeof(RectTransform)) : new GameObject (name);
		if (parent != null) {
			// worldPositionStays false keeps the local values rather than the world pose, so the
			// position set next is local to the parent, with z always 0.
			go.transform.SetParent (parent.transform, false);
		}
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	public static GameObject panel (string name, GameObject parent, float x = 0f, float y = 0f) {
		return node (name, parent, x, y, true);
	}

	public static Text text (string name, GameObject parent, string content = "") {
		Text text = panel (name, parent).AddComponent<Text> ();
		text.text = content;
		return text;
	}

	public static Button button (string name, GameObject parent, string label, UnityAction click = null) {
		Button button = panel (name, parent).AddComponent<Button> ();
		// Every button gets a Label text child even when the label is empty, and callers find it
		// with GetComponentInChildren<Text>.
		text ("Label", button.gameObject, label);
		if (click != null) {
			button.onClick.AddListener (click);
		}
		return button;
	}

	public static Image image (string name, GameObject parent, string art) {
		Image image = panel (name, parent).AddComponent<Image> ();
		image.sprite = Resources.Load<Sprite> (art);
		return image;
	}

	/// <summary>
	/// Placeholder frames ART_0 .. ART_(count-1).
	/// </summary>
	public static Sprite[] frames (string art, int count) {
		Sprite[] sprites = new Sprite[count];
		// e.g. art Units/hero_01_idle with count 4 loads hero_01_idle_0 to hero_01_idle_3; a count
		// of 0 gives an empty array.
		for (int i = 0; i < count; i++) {
			sprites [i] = Resources.Load<Sprite> (art + "_" + i);
		}
		return sprites;
	}
}
