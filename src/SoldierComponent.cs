/*
 * A hero's stats and side, and the way to its state components (idle, move, attack). It takes
 * damage less its defence, at least 1, and leaves the fight once when its HP reaches 0.
 */
using UnityEngine;

public class SoldierComponent : MonoBehaviour {
	[SerializeField]
	private int m_ID;
	[SerializeField]
	private Side m_Side;
	[SerializeField]
	private SoldierType m_Type;
	[SerializeField]
	private int m_HP;
	[SerializeField]
	private int m_CostBuy;
	[SerializeField]
	private int m_CostBuyMeat;
	[SerializeField]
	private int m_CostUnlock;
	[SerializeField]
	private int m_Defence;

	public int ID { get { return m_ID; } }
	public Side Side { get { return m_Side; } }
	public SoldierType Type { get { return m_Type; } }
	public int HP { get { return m_HP; } }
	public int CostBuy { get { return m_CostBuy; } }
	public int CostBuyMeat { get { return m_CostBuyMeat; } }
	public int CostUnlock { get { return m_CostUnlock; } }
	public int Defence { get { return m_Defence; } }

	public SpriteRenderer SpriteRenderer { get; private set; }
	public SoldierAttack AttackComp { get; private set; }
	public SoldierIdle IdleComp { get; private set; }
	public SoldierMove MoveComp { get; private set; }

	public Vector3 Position {
		get { return transform.position; }
	}

	/// <summary>
	/// The art faces right; facing left flips the sprite.
	/// </summary>
	public bool HeadLeft {
		get { return SpriteRenderer.flipX; }
		set { SpriteRenderer.flipX = value; }
	}

	public bool HeadRight {
		get { return !HeadLeft; }
		set { HeadLeft = !value; }
	}

	void Awake () {
		SpriteRenderer = GetComponent<SpriteRenderer> ();
		AttackComp = GetComponent<SoldierAttack> ();
		IdleComp = GetComponent<SoldierIdle> ();
		MoveComp = GetComponent<SoldierMove> ();
	}

	public void HitDamage (int damage) {
		// A dead soldier takes no more, so it is removed from the fight only once.
		if (m_HP <= 0) {
			return;
		}
		m_HP -= Mathf.Max (1, damage - m_Defence);
		if (m_HP <= 0) {
			GameController.Instance.RemoveSoldier (gameObject);
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Shows the frame of a looping animation at the given time, for the idle and move states.
	/// </summary>
	public void showFrame (Sprite[] sprites, float fps, float time) {
		if (sprites.Length > 0) {
			SpriteRenderer.sprite = sprites [(int)(time * fps) % sprites.Length];
		}
	}
}
