/*
 * The hero prefabs Units/Hero_NN. Hero 1 is free; heroes 2 and 3 are unlocked with diamonds. Hero 3
 * fights from afar with bullets.
 */
using UnityEngine;

public static class Units {
	public static GameObject Hero_01 () {
		return hero (1, SoldierType.Melee, 100, 10, 0, 2, 10, 1f, 1.5f, null);
	}

	public static GameObject Hero_02 () {
		return hero (2, SoldierType.Melee, 160, 20, 60, 5, 16, 1f, 1f, null);
	}

	public static GameObject Hero_03 () {
		return hero (3, SoldierType.Ranged, 70, 15, 90, 1, 12, 4f, 1.2f, bullet ());
	}

	/// <summary>
	/// unlock is written to both m_CostBuy and m_CostUnlock, and meat to m_CostBuyMeat; e.g.
	/// Hero_02 gets 60 as its unlock cost and 20 as its meat cost.
	/// </summary>
	static GameObject hero (int id, SoldierType type, int hp, int meat, int unlock, int defence, int damage, float range, float speed, GameObject bullet) {
		string art = "Units/hero_" + id.ToString ("D2");
		GameObject go = new GameObject ("Hero_" + id.ToString ("D2"));
		SoldierComponent soldier = go.AddComponent<SoldierComponent> ();
		Host.Set (soldier, "m_ID", id);
		Host.Set (soldier, "m_Type", type);
		Host.Set (soldier, "m_HP", hp);
		Host.Set (soldier, "m_CostBuy", unlock);
		Host.Set (soldier, "m_CostBuyMeat", meat);
		Host.Set (soldier, "m_CostUnlock", unlock);
		// With SoldierComponent.HitDamage, a hit loses the target's defence and still deals at
		// least 1. Hero_03's 12 damage takes 7 from Hero_02 (defence 5) and 10 from Hero_01
		// (defence 2).
		Host.Set (soldier, "m_Defence", defence);
		go.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (art);
		go.AddComponent<BoxCollider> ().size = new Vector3 (1f, 1f, 0.1f);
		Host.Set (go.AddComponent<SoldierIdle> (), "m_sprites", Views.frames (art + "_idle", 4));
		SoldierMove move = go.AddComponent<SoldierMove> ();
		Host.Set (move, "m_sprites", Views.frames (art + "_move", 4));
		Host.Set (move, "m_maxSpeed", speed);
		// Move and attack start disabled, so SoldierIdle is the only state script enabled when the
		// prefab is made.
		move.enabled = false;
		SoldierAttack attack = go.AddComponent<SoldierAttack> ();
		Host.Set (attack, "m_sprites", Views.frames (art + "_attack", 4));
		Host.Set (attack, "m_fps", 8f);
		// Index 2 picks the third of the four attack frames _attack_0 to _attack_3.
		Host.Set (attack, "m_damageFrameIndex", 2);
		attack.Damage = damage;
		attack.AttackRange = range;
		// Only Hero_03 gets a bullet; the two melee heroes pass null.
		Host.Set (attack, "m_bullet", bullet);
		attack.BulletSpeed = 6f;
		attack.enabled = false;
		return go;
	}

	static GameObject bullet () {
		GameObject go = new GameObject ("Bullet");
		go.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Units/bullet");
		go.AddComponent<Move2DScript> ();
		Host.Set (go.AddComponent<BulletCollision> (), "m_collision", new Vector2 (0.5f, 0.5f));
		Host.Set (go.AddComponent<DelayDestroy> (), "m_delay", 2f);
		return go;
	}
}
