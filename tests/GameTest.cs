/*
 * Base of the tests: each starts from a fresh world with its own saved prefs, and plays the game
 * through the example's scenes and commands.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
	readonly string m_Prefs = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".prefs");

	protected GameTest () {
		Host.Reset ();
		PlayerPrefs.FilePath = m_Prefs;
		Scenes.register ();
	}

	public void Dispose () {
		Host.Reset ();
		File.Delete (m_Prefs);
	}

	/// <summary>A restart of the game: a fresh world on the same saved prefs.</summary>
	protected void restart (string scene) {
		Host.Reset ();
		PlayerPrefs.FilePath = m_Prefs;
		load (scene);
	}

	protected static void load (string scene) {
		Host.LoadScene (scene);
		Host.Frame ();
	}

	protected static void run (string command) { Program.run (command.Split (' ', 2)); }

	protected static T find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	protected static GameObject shown (string name) {
		return Host.All<Transform> ().Reverse ().Select (t => t.gameObject).FirstOrDefault (g => g.name == name && g.activeInHierarchy);
	}

	protected static string text (string name) { return shown (name).GetComponent<Text> ().text; }

	protected static string label (string name) { return shown (name).GetComponentInChildren<Text> ().text; }

	protected static int diamonds { get { return external.Singleton<UserManager>.getInstance ().CurrentDiamond; } }

	protected static int said (string line) { return Host.Output.Count (l => l.Contains (line)); }

	protected static SoldierComponent[] heroes (Side side) {
		return UnityEngine.Object.FindObjectsOfType<SoldierComponent> ().Where (s => s.Side == side).ToArray ();
	}

	/// <summary>Places the selected hero and waits for its spawn effect to end.</summary>
	protected static void place (float x, float y) {
		Host.Touch (x, y);
		Host.Run (0.6f);
	}

	/// <summary>Two heroes against lv1's single enemy.</summary>
	protected static void win () {
		load ("lv1");
		place (-3f, 0f);
		place (-3f, 1f);
		fight ();
	}

	/// <summary>One hero against the three enemies of lv3, unlocked by winning lv2.</summary>
	protected static void lose () {
		external.Singleton<UserManager>.getInstance ().WinLevel (2);
		load ("lv3");
		place (-3f, 0f);
		fight ();
	}

	protected static void fight () {
		run ("click Play");
		for (int i = 0; i < 3000 && GameController.Instance.CurrentState == GameState.Playing; i++) {
			Host.Frame ();
		}
	}
}
