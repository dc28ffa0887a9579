/*
 * Builds a lookup of hero stats, keyed by ID, when the singleton wakes. It loads the prefabs
 * "Units/Hero_01", "Units/Hero_02" and so on until one is missing. It briefly instantiates each
 * prefab, copies values from its soldier, attack and move components into a SoldierInfoModel, and
 * then destroys the copy. Other code reads the result through SoldierInfoByID or the SoldierArray
 * snapshot.
 */
using UnityEngine;
using System.Collections.Generic;
using external;

public class ModelManager : Singleton<ModelManager> {
	Dictionary<int, SoldierInfoModel> m_Soldier;
	public SoldierInfoModel[] SoldierArray {
		get {
			// Each read builds a fresh array in the dictionary's value order, so callers may
			// change it without touching the lookup.
			SoldierInfoModel[] array =new SoldierInfoModel[m_Soldier.Count];
			m_Soldier.Values.CopyTo(array,0);
			return array;
		}
		}
	void Awake () {
		m_Soldier = new Dictionary<int, SoldierInfoModel>();
		Debug.Log("start add soldier to model list");
		int soldierIndex = 1;
		// The format "D2" pads the index to two digits, so 1 becomes "Hero_01" and 12 becomes
		// "Hero_12".
		GameObject soldierPrefab = Resources.Load<GameObject>("Units/Hero_" + soldierIndex.ToString("D2"));
		while (soldierPrefab != null){
			// The copy is hidden and deactivated at once, so it never shows in the scene or runs
			// gameplay while its values are read.
			GameObject soldierInstance = GameObject.Instantiate(soldierPrefab);
			soldierInstance.hideFlags = HideFlags.HideInHierarchy;
			soldierInstance.SetActive(false);
			Debug.Log("process soldier: "+soldierInstance.name);
			SoldierComponent soldierCom = soldierInstance.GetComponent<SoldierComponent>();
			if (soldierCom == null) {
				Destroy(soldierInstance);
				// A prefab without a SoldierComponent is skipped, but the index still advances so
				// the loop reaches the next prefab.
				soldierIndex++;
				soldierPrefab = Resources.Load<GameObject>("Units/Hero_" + soldierIndex.ToString("D2"));
				continue;
			}

			SoldierAttack soldierAttackCom = soldierInstance.GetComponent<SoldierAttack>();
			SoldierMove soldierMoveCom = soldierInstance.GetComponent<SoldierMove>();

			SoldierInfoModel model = new SoldierInfoModel ();				
			model.ID = soldierCom.ID;
			model.AttackRange = soldierAttackCom.AttackRange;
			model.MoveSpeed = soldierMoveCom.MaxSpeed;
			model.Type = soldierCom.Type;
			// Instantiated objects get a "(Clone)" suffix, which is stripped so the name matches
			// the prefab's.
			model.Name = soldierInstance.name.Replace ("(Clone)", string.Empty);
			model.Damage = soldierAttackCom.Damage;
			model.CostBuy = soldierCom.CostBuy;
			model.CostBuyMeat = soldierCom.CostBuyMeat;
			model.CostUnlock = soldierCom.CostUnlock;
			model.InitHP = soldierCom.HP;


			// IDs must be unique across prefabs, because Dictionary.Add throws on a repeated key.
			m_Soldier.Add (model.ID,model);

			Destroy(soldierInstance);

			soldierIndex++;
			soldierPrefab = Resources.Load<GameObject>("Units/Hero_" + soldierIndex.ToString("D2"));
		}
	}
	public SoldierInfoModel SoldierInfoByID (int ID){
		// The indexer throws KeyNotFoundException for an ID that no loaded prefab supplied.
		return m_Soldier[ID];
	}
}
