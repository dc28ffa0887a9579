/*
 * Spins this object steadily around the screen-facing axis at the set number of degrees per
 * second, independent of frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
	[SerializeField]
	private float m_AnglePerSecond = 360f;
	void Update () {
		transform.Rotate(Vector3.back, m_AnglePerSecond * Time.deltaTime);
	}
}
