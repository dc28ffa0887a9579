/*
 * Turns the mouse or a finger into touch events with the screen point.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour {
	public delegate void TouchDelegate (Vector2 position);

	public event TouchDelegate OnTouchBegan;
	public event TouchDelegate OnTouchEnd;

	void Update () {
		if (Input.GetMouseButtonDown (0) && OnTouchBegan != null) {
			OnTouchBegan (Input.mousePosition);
		}
		if (Input.GetMouseButtonUp (0) && OnTouchEnd != null) {
			OnTouchEnd (Input.mousePosition);
		}
	}
}
