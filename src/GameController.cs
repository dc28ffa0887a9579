/*
 * Tracks the soldiers of both sides during a battle and decides when it ends. StartGame collects
 * the active SoldierComponents into a list, and later queries filter that list by activity, side
 * and HP. Targeting and range checks use a squared distance that weights vertical gaps by
 * OFFSET_Y. RemoveSoldier drops a soldier and, if its side then has nobody alive while Playing,
 * sets the win or lose state, grants diamonds and tells GameplayCanvas to end the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Vertical gaps count eight times as much as horizontal ones in DistanceSQBetween, so a
    /// soldier on another row seems much further away.
    /// </summary>
    static float OFFSET_Y = 8f;
    List<SoldierComponent> m_soldiers { get; set;}

    public GameState CurrentState { get; set; }
    public static GameController Instance { get; private set; }
    // Use this for initialization

    void Awake()
    {
        Instance = this;
        m_soldiers = new List<SoldierComponent>();

        CurrentState = GameState.NotStartYet;
    }

    /// <summary>
    /// The list is not cleared first, so a second call adds each soldier again, and soldiers
    /// activated after this call are not added.
    /// </summary>
    public void StartGame()
    {
        var objects = GameObject.FindObjectsOfType<GameObject>();
        foreach ( var obj in objects)
        {
            if (!obj.activeInHierarchy || !obj.activeSelf)
            {
                continue;
            }
            var soldier = obj.GetComponent<SoldierComponent>();
            if (soldier == null)
            {
                continue;
            }
            m_soldiers.Add(soldier);
        }

        CurrentState = GameState.Playing;
    }

    /// <summary>
    /// Builds a new list on each call, skipping destroyed entries (Unity's null check), inactive
    /// objects, the other side, and soldiers whose HP is zero or below.
    /// </summary>
    public List<SoldierComponent> FindAliveSoldier(Side side)
    {
        List<SoldierComponent> ret = new List<SoldierComponent>();
        for (int i = 0; i < m_soldiers.Count; i++)
        {
            var soldier = m_soldiers[i];
            if (soldier == null)
            {
                continue;
            }
            if (!soldier.gameObject.activeInHierarchy)
            {
                continue;
            }

            if (soldier.Side != side)
            {
                continue;
            }

            if (soldier.HP <= 0)
            {
                continue;
            }

            ret.Add(soldier);
        }

        return ret;
    }

    /// <summary>
    /// obj must carry a SoldierComponent, because its Side is read right after. The alive count is
    /// taken after removal, so removing a side's last soldier ends the game.
    /// </summary>
    public void RemoveSoldier(GameObject obj)
    {
        SoldierComponent soldier = obj.GetComponent<SoldierComponent>();
        m_soldiers.Remove(soldier);

        
        Debug.Log("removing soldier side " + soldier.Side);
        
        int num = FindAliveSoldier(soldier.Side).Count;
        // Only the first side to be emptied ends the game; a death after that pays nothing.
        if (num == 0 && CurrentState == GameState.Playing)
        {
            // A loss grants 10 diamonds; a win records the current level as won and grants 30.
            if (soldier.Side == Side.Mine)
            {
                CurrentState = GameState.End_Lose;
                UserManager.getInstance().AddDiamond(10, 0f);
            }
            else
            {
                CurrentState = GameState.End_Win;
                UserManager.getInstance().WinLevel(GameLevelBase.Instance.CurrentLevel);
                UserManager.getInstance().AddDiamond(30, 0f);
            }
            EndGame();
        }
    }

    void EndGame()
    {
        GameplayCanvas.Instance.endGame();
    }

    public Side EnemyOfSide(Side side)
    {
        if (side == Side.Enemy)
        {
            return Side.Mine;
        }
        else
        {
            return Side.Enemy;
        }
    }

    /// <summary>
    /// Returns null when the other side has nobody alive; otherwise returns the rival with the
    /// smallest weighted squared distance, and the first one seen wins a tie.
    /// </summary>
    public SoldierComponent FindNearestAliveEnemy(SoldierComponent comp)
    {
        Side side = EnemyOfSide(comp.Side);
        var rival = FindAliveSoldier(side);
        if (rival.Count == 0)
        {
            return null;
        }
        SoldierComponent nearestRival = null;
        // The nearestRival == null test lets the first rival be taken even if its distance exceeds
        // this starting value.
        float minDistance = 1000000000f;
        foreach (var r in rival)
        {
            float dis = DistanceSQBetween(comp.transform.position, r.transform.position);
            if (dis < minDistance ||
                nearestRival == null)
            {
                nearestRival = r;
                minDistance = dis;
            }
        }
        return nearestRival;
    }

    /// <summary>
    /// Squared distance with y scaled by OFFSET_Y, ignoring z: (0,0) to (3,0.5) gives 9 + (0.5*8)^2
    /// = 9 + 16 = 25.
    /// </summary>
    public float DistanceSQBetween(Vector3 sol1, Vector3 sol2)
    {
        float y1 = sol1.y * OFFSET_Y;
        float y2 = sol2.y * OFFSET_Y;

        float dis = Mathf.Pow(sol1.x - sol2.x, 2) + Mathf.Pow(y1 - y2, 2);
        return dis;
    }

    public bool CanAttack(SoldierComponent myInfo, SoldierComponent enemyInfo)
    {
        if (enemyInfo == null || enemyInfo.HP <= 0)
        {
            return false;
        }

        if (myInfo.AttackComp == null)
        {
            return false;
        }
        float dis = DistanceSQBetween(myInfo.Position, enemyInfo.Position);
        // Squaring the range avoids a square root: a range of 5 allows a weighted squared distance
        // of up to 25, which the (3,0.5) example just meets, since only a greater value fails.
        float range = Mathf.Pow(myInfo.AttackComp.AttackRange, 2);

        if (dis > range)
        {
            return false;
        }

        return true;
    }

    void FixedUpdate()
    {
        foreach(var s in m_soldiers)
        {
            // Lower y gives a higher sorting order, so soldiers further down the screen are drawn
            // in front: y 1.5 gives 9850, within the 16 bits that the order holds.
            s.SpriteRenderer.sortingOrder = Mathf.RoundToInt(10000 - s.transform.position.y * 100);
        }
    }
}
