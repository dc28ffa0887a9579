/*
 * Walks toward the nearest living enemy at MaxSpeed until it is in attack range, then hands back to
 * idle, which starts the attack.
 */
using UnityEngine;

[RequireComponent(typeof(SoldierComponent))]
public class SoldierMove : MonoBehaviour {
	[SerializeField]
	Sprite[] m_sprites;
	[SerializeField]
	float m_fps = 12f;
	[SerializeField]
	float m_maxSpeed = 1f;

	SoldierComponent m_soldierComponent;
	float m_time;

	public float MaxSpeed {
		get { return m_maxSpeed; }
	}

	void Awake () {
		m_soldierComponent = GetComponent<SoldierComponent> ();
	}

	void OnEnable () {
		m_soldierComponent.IdleComp.enabled = false;
		m_soldierComponent.AttackComp.enabled = false;
	}

	void Update () {
		m_time += Time.deltaTime;
		m_soldierComponent.showFrame (m_sprites, m_fps, m_time);

		SoldierComponent enemy = GameController.Instance.FindNearestAliveEnemy (m_soldierComponent);
		if (enemy == null || GameController.Instance.CanAttack (m_soldierComponent, enemy)) {
			m_soldierComponent.IdleComp.enabled = true;
			return;
		}
		m_soldierComponent.HeadLeft = enemy.Position.x < m_soldierComponent.Position.x;
		// Depth stays as it is; only x and y move toward the enemy.
		Vector3 target = new Vector3 (enemy.Position.x, enemy.Position.y, transform.position.z);
		transform.position = Vector3.MoveTowards (transform.position, target, m_maxSpeed * Time.deltaTime);
	}
}
