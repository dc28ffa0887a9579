using UnityEngine;

public static class Config {
	/// <summary>
	/// Offset of the spawn effect from the spot where a hero is placed.
	/// </summary>
	public static readonly Vector3 EFFECT_DELTA_POSITION = new Vector3 (0f, 0.5f, -0.1f);
}

public static class SceneConfig {
	public enum SceneEnum {
		MainMenu
	}
}
