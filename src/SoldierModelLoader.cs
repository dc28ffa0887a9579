/*
 * Forces the ModelManager singleton to be created as soon as this object wakes, so hero stats are
 * loaded early.
 */
using UnityEngine;
using external;

public class SoldierModelLoader : MonoBehaviour {

	void Awake () {
		Singleton<ModelManager>.getInstance();
	}
}
