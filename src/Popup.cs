/*
 * Shows one modal message at a time from the "Prefabs/Popup" prefab. It has a title, a message and
 * up to three buttons. showPopup first destroys any popup still open, then fills in the text and
 * enables one button for each label given. Every button closes the popup, and a button given a
 * callback also runs it. The static reference always points at the most recent instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Popup : MonoBehaviour {
	private static Popup s_CurrentInstance = null;

	[SerializeField]
	private Text m_TextTitle;
	
	[SerializeField]
	private Text m_TextContent;
	
	[SerializeField]
	private Button[] m_Buttons;

	public static Popup showPopup(string title, string message, string button1 = "", UnityAction callback1 = null, string button2 = "", UnityAction callback2 = null, string button3 = "", UnityAction callback3 = null) {
		// Ensures that opening a new popup replaces the old one instead of stacking on it.
		closeAllPopup();

		s_CurrentInstance = GameObject.Instantiate(Resources.Load<Popup>("Prefabs/Popup"));
		s_CurrentInstance.m_TextTitle.text = title;
		s_CurrentInstance.m_TextContent.text = message;

		// The first button is always shown, labeled "OK" when no label is given, so the popup can
		// always be closed.
		if (!string.IsNullOrEmpty(button1)) {
			s_CurrentInstance.addCallback(0, button1, callback1);
		} else {
			s_CurrentInstance.addCallback(0, "OK", callback1);
		}

		if (!string.IsNullOrEmpty(button2)) {
			s_CurrentInstance.addCallback(1, button2, callback2);
		}

		if (!string.IsNullOrEmpty(button3)) {
			s_CurrentInstance.addCallback(2, button3, callback3);
		}

		return s_CurrentInstance;
	}

	public static void closeAllPopup() {
		if (s_CurrentInstance) {
			s_CurrentInstance.destroySelf();
		}
	}

	void Awake () {
		// Instantiate runs this before showPopup fills in the buttons. Every button therefore
		// starts hidden and already wired to close the popup, and addCallback then reveals only
		// the buttons that are used.
		foreach (Button btn in m_Buttons) {
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(destroySelf);
			btn.gameObject.SetActive(false);
		}
	}

	public void addCallback(int index, string button, UnityAction callback = null) {
		// Calls with an empty label or an index outside the button array are ignored and leave
		// that button hidden.
		if (string.IsNullOrEmpty(button) || index < 0 || index > m_Buttons.Length - 1) return;
		Button btn = m_Buttons[index];
		btn.gameObject.SetActive(true);
		btn.GetComponentInChildren<Text>().text = button;
		if (callback != null) {
			// The callback is added after destroySelf, but Unity delays destruction until the end
			// of the frame, so the callback still runs on the same click.
			btn.onClick.AddListener(callback);
		}
	}

	void destroySelf() {
		DestroyObject(gameObject);
	}
}
