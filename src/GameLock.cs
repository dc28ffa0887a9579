/*
 * Lets the player leave a locked level; its OK button sends the game back to the previous level.
 */
using UnityEngine;

public class GameLock : MonoBehaviour {
	public void onButtonOK () {
		GameplayCanvas.Instance.previousLevel ();
	}
}
