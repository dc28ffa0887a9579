/*
 * Editor-side tally, recomputed on every inspector change, of all enemy-side SoldierComponents in
 * the scene. It records their count, total meat cost, summed DPS and average defence.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DesignCalculate : MonoBehaviour {

	[SerializeField, ReadOnly]
	private int m_enemyMeat;

	[SerializeField, ReadOnly]
	private int m_enemyCount;

	[SerializeField, ReadOnly]
	private float m_enemyDamagePerSec;

	[SerializeField, ReadOnly]
	private int m_averangeDefence;

	void OnValidate () {
		OnReset();
	}

	private void OnReset() {
		m_enemyMeat = 0;
		m_enemyCount = 0;
		m_enemyDamagePerSec = 0;
		m_averangeDefence = 0;
		// Values are cleared first so each validation recounts from zero.
		SoldierComponent [] enemies = FindObjectsOfType<SoldierComponent> ();

		foreach (SoldierComponent item in enemies) {
			SoldierAttack attack = item.GetComponent<SoldierAttack> ();
			if (item.Side == Side.Enemy) {
				m_enemyCount++;
				m_enemyMeat += item.CostBuyMeat;
				m_averangeDefence += item.Defence;
                m_enemyDamagePerSec += attack.DPS;
			}
		}
		if (m_enemyCount > 0) {
			// Integer division, so defences 5 and 6 give 11 / 2 = 5. The count check avoids
			// dividing by zero when there are no enemies.
			m_averangeDefence /= m_enemyCount;
		}
	}
}
