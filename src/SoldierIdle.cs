/*
 * The resting state. While the fight is on, it looks for the nearest living enemy: in range it
 * hands over to attack, otherwise to move. With no enemy left the soldier stays idle.
 */
using UnityEngine;

[RequireComponent(typeof(SoldierComponent))]
public class SoldierIdle : MonoBehaviour {
	[SerializeField]
	Sprite[] m_sprites;
	[SerializeField]
	float m_fps = 12f;

	SoldierComponent m_soldierComponent;
	float m_time;

	void Awake () {
		m_soldierComponent = GetComponent<SoldierComponent> ();
	}

	void OnEnable () {
		m_soldierComponent.AttackComp.enabled = false;
		m_soldierComponent.MoveComp.enabled = false;
	}

	void Update () {
		m_time += Time.deltaTime;
		m_soldierComponent.showFrame (m_sprites, m_fps, m_time);
		if (GameController.Instance.CurrentState != GameState.Playing) {
			return;
		}

		SoldierComponent enemy = GameController.Instance.FindNearestAliveEnemy (m_soldierComponent);
		if (enemy == null) {
			return;
		}
		if (GameController.Instance.CanAttack (m_soldierComponent, enemy)) {
			m_soldierComponent.AttackComp.Enemy = enemy;
			m_soldierComponent.AttackComp.enabled = true;
		} else {
			m_soldierComponent.MoveComp.enabled = true;
		}
	}
}
