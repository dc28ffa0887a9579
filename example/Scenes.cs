/*
 * The example's scenes, made in code as the engine would load them from scene files: only the
 * objects and serialized values that the game's scripts look for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static void register () {
		// Levels lv1 to lv20 share one builder. n is copied into level because a for loop keeps
		// one variable for all passes, so lambdas that captured n would all see 21.
		for (int n = 1; n <= 20; n++) {
			int level = n;
			Host.RegisterScene ("lv" + n, () => buildLevel (level));
		}
		// MainMenu is registered with an empty builder, so loading it creates no objects.
		Host.RegisterScene ("MainMenu", () => { });
		Host.RegisterScene ("Epic", buildEpic);
	}

	static void camera () {
		GameObject cam = Views.node ("Main Camera", null);
		// The camera sits at z = -10 and the background at z = 10, so the field lies in front of
		// it.
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		cam.AddComponent<Camera> ();
	}

	/// <summary>
	/// The field is 20 x 10 around the origin; the boundary line stands at x = 2.
	/// </summary>
	static void buildLevel (int n) {
		camera ();
		GameObject background = Views.node ("background", null);
		background.transform.position = new Vector3 (0f, 0f, 10f);
		background.transform.localScale = new Vector3 (20f, 10f, 1f);
		background.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Backgrounds/background");
		// The collider is 1 x 1 in local units, so the 20 x 10 scale stretches it over the whole
		// field.
		background.AddComponent<BoxCollider> ().size = new Vector3 (1f, 1f, 0.1f);
		background.AddComponent<Background> ();
		// The boundary's local x of 0.1 is scaled by the parent's 20 to world x = 2. Its 0.01 x
		// scale makes it 0.2 units wide and 10 high.
		GameObject boundary = Views.node ("boundary", background, 0.1f, 0f);
		boundary.transform.localScale = new Vector3 (0.01f, 1f, 1f);
		boundary.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Backgrounds/boundary");

		// The canvas comes first, so its Start hides both panels before the level's Start locks.
		GameplayCanvasScene.build ();
		Views.node ("GameController", null).AddComponent<GameController> ();
		// Levels 1 to 10 use the class named GameLevelN from GameLevelBase's assembly, e.g.
		// GameLevel7; levels 11 to 20 use GameLevelBase itself.
		System.Type levelType = n <= 10 ? typeof(GameLevelBase).Assembly.GetType ("GameLevel" + n) : typeof(GameLevelBase);
		GameLevelBase level = (GameLevelBase)Views.node ("GameLevel", null).AddComponent (levelType);
		Host.Set (level, "m_CurrentLevel", n);
		// The meat budget grows by 20 per level: 40 on lv1, 220 on lv10 and 420 on lv20.
		level.MaxMeat = 20 + 20 * n;

		SoldierUtils utils = Views.node ("SoldierUtils", null).AddComponent<SoldierUtils> ();
		Host.Set (utils, "m_SoldierSprites", art ("Units/hero_{0}"));
		Host.Set (utils, "m_CardSprites", art ("Cards/card_{0}"));
		Host.Set (utils, "m_CardLockSprites", art ("Cards/card_{0}_lock"));
		Host.Set (utils, "m_SetupComplete", true);
		Views.node ("SoldierModelLoader", null).AddComponent<SoldierModelLoader> ();
		Views.node ("DesignCalculate", null).AddComponent<DesignCalculate> ();

		// Level n gets n enemies, cycling the prefabs Hero_01, Hero_02 and Hero_03. They stand in
		// columns of five: i / 5 picks the column from x = 4 in steps of 1.5, and i % 5 picks the
		// row from y = -3 in steps of 1.5. Enemy_8 (i = 7) stands at (5.5, 0). Every enemy stands
		// right of the boundary at x = 2 and is flipped to face left.
		for (int i = 0; i < n; i++) {
			SoldierComponent enemy = Object.Instantiate (Resources.Load<SoldierComponent> ("Units/Hero_0" + (i % 3 + 1)));
			enemy.name = "Enemy_" + (i + 1);
			Host.Set (enemy, "m_Side", Side.Enemy);
			enemy.transform.position = new Vector3 (4f + 1.5f * (i / 5), -3f + 1.5f * (i % 5), 0f);
			enemy.GetComponent<SpriteRenderer> ().flipX = true;
		}
	}

	/// <summary>
	/// Loads the variants 01 to 03, e.g. Units/hero_02 for id 2, so list index 0 holds hero 1.
	/// </summary>
	static List<Sprite> art (string format) {
		List<Sprite> sprites = new List<Sprite> ();
		for (int id = 1; id <= 3; id++) {
			sprites.Add (Resources.Load<Sprite> (string.Format (format, id.ToString ("D2"))));
		}
		return sprites;
	}

	static void buildEpic () {
		camera ();
		GameObject root = Views.panel ("EpicCanvas", null);
		EpicScene epic = root.AddComponent<EpicScene> ();
		GameObject container = Views.panel ("Characters", root);
		EpicCharacterItem[] items = new EpicCharacterItem[3];
		for (int id = 1; id <= 3; id++) {
			string hero = "Units/hero_" + id.ToString ("D2");
			GameObject node = Views.panel ("Character" + id, container);
			// The first item is also passed as the item prefab, and all three are passed as the
			// item array.
			EpicCharacterItem item = items [id - 1] = node.AddComponent<EpicCharacterItem> ();
			Host.Set (item, "m_CharacterIdleImage", Views.image ("Idle", node, hero));
			Host.Set (item, "m_CharacterAttImage", Views.image ("Attack", node, hero));
			Host.Set (item, "m_SoliderID", id);
			Host.Set (item, "m_IdleSprites", new List<Sprite> (Views.frames (hero + "_idle", 4)));
			Host.Set (item, "m_AttackSprites", new List<Sprite> (Views.frames (hero + "_attack", 4)));
		}
		Host.Set (epic, "m_CharacterContainer", container.transform);
		Host.Set (epic, "m_CharacterItemPrefab", items [0]);
		Host.Set (epic, "m_CharacterItems", items);
		Views.text ("DiamondLabel", root, "Diamonds");
		Host.Set (epic, "m_TextTotalDiamond", Views.text ("TotalDiamond", root));
		GameObject lockObject = Views.panel ("Lock", root);
		Host.Set (epic, "m_LockObject", lockObject);
		// The two price texts are the Label children that Views.button adds to the unlock buttons.
		Button unlockDiamond = Views.button ("UnlockDiamond", lockObject, "");
		Button unlockIAP = Views.button ("UnlockIAP", lockObject, "");
		Host.Set (epic, "m_btnUnlockDiamond", unlockDiamond);
		Host.Set (epic, "m_btnUnlockIAP", unlockIAP);
		Host.Set (epic, "m_TextPrice", unlockDiamond.GetComponentInChildren<Text> ());
		Host.Set (epic, "m_TextPriceIAP", unlockIAP.GetComponentInChildren<Text> ());
		Host.Set (epic, "m_TextUnlockPreHero", Views.text ("UnlockPreviousHero", root, "Unlock the previous hero first!").gameObject);
		Host.Set (epic, "m_ButtonPrev", Views.button ("Prev", root, "<", epic.onButtonPrev));
		Host.Set (epic, "m_ButtonNext", Views.button ("Next", root, ">", epic.onButtonNext));
		Views.button ("Back", root, "Back", epic.onButtonBack);
	}
}
