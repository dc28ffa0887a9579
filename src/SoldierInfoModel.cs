/*
 * Holds the stat record ModelManager copies from each hero prefab, plus a shared side-count
 * constant.
 */
using UnityEngine;

public static class Constant
{
	public static int Side_max = 2;
}

public class SoldierInfoModel
{
	public int ID;
	public string Name;
	public int Damage;
	public SoldierType Type;
	public int InitHP;
	public float AttackRange;
	public float MoveSpeed;
	public int CostBuy;
	public int CostBuyMeat;
	/// <summary>
	/// A value of 0 means the hero starts unlocked (see UserManager.IsHeroDefaultUnlocked).
	/// </summary>
	public int CostUnlock;
}
