/*
 * The start: plays the engine's part. It loads a scene (lv1 unless one is named), then reads
 * commands from standard input until their end:
 *   scene NAME | touch X Y | click NAME | wait SECONDS | show | inspect NAME
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main (string[] args) {
		Scenes.register ();
		Host.LoadScene (args.Length > 0 ? args [0] : "lv1");
		Host.Frame ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			if (line.Trim ().Length > 0) {
				Host.Print ("> " + line.Trim ());
				run (line.Trim ().Split (' ', 2));
			}
		}
	}

	public static void run (string[] command) {
		string arg = command.Length > 1 ? command [1].Trim () : "";
		switch (command [0]) {
		case "scene":
			SceneUtils.loadScene (arg, 0f, null);
			Host.Run (0.125f);
			break;
		case "touch":
			float[] xy = arg.Split (' ').Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ();
			Host.Touch (xy [0], xy [1]);
			break;
		case "click":
			click (arg);
			break;
		case "wait":
			Host.Run (float.Parse (arg, CultureInfo.InvariantCulture));
			break;
		case "show":
			show ();
			break;
		case "inspect":
			inspect (arg);
			break;
		default:
			Host.Print ("Commands: scene NAME, touch X Y, click NAME, wait SECONDS, show, inspect NAME");
			break;
		}
	}

	static string label (Button button) {
		Text text = button.GetComponentInChildren<Text> ();
		return text == null ? "" : text.text;
	}

	/// <summary>
	/// Clicks a button found by object name or label: a shown one before a hidden one, and the
	/// newest first, as it is drawn on top.
	/// </summary>
	static void click (string name) {
		Button button = Host.All<Button> ().Reverse ().Where (b => b.name == name || label (b) == name)
			.OrderBy (b => b.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault ();
		if (button == null) {
			Host.Print ("There is no button " + name);
		} else if (!button.gameObject.activeInHierarchy) {
			Host.Print (name + " is hidden");
		} else if (!button.interactable) {
			Host.Print (name + " is not interactable");
		} else {
			button.onClick.Invoke ();
			// A scene that the click loads starts on the frame after it is built.
			Host.Run (2 * Host.Step);
		}
	}

	/// <summary>
	/// Every shown button with its label, and every shown text that is not a button's label.
	/// </summary>
	static void show () {
		foreach (Behaviour item in Host.All<Behaviour> ().Where (b => b.gameObject.activeInHierarchy)) {
			if (item is Button button) {
				Host.Print ("[" + label (button) + "] " + button.name + (button.interactable ? "" : " (not interactable)"));
			} else if (item is Text text && !Host.All<Button> ().Any (b => b.GetComponentInChildren<Text> () == text)) {
				Host.Print (text.name + ": " + text.text);
			}
		}
	}

	/// <summary>
	/// Calls OnValidate on each script of the object, as the editor does, then prints its
	/// serialized fields.
	/// </summary>
	static void inspect (string name) {
		GameObject go = Host.All<Transform> ().Select (t => t.gameObject).FirstOrDefault (g => g.name == name);
		if (go == null) {
			Host.Print ("There is no object " + name);
			return;
		}
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour> ()) {
			Host.Validate (script);
			Host.Print (script.GetType ().Name + ":");
			for (Type t = script.GetType (); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || f.IsDefined (typeof(SerializeField), false)) {
						Host.Print ("  " + f.Name + " = " + f.GetValue (script));
					}
				}
			}
		}
	}
}
