/*
 * Checks each frame, until it has hit once, whether this bullet lies within the m_collision box
 * around an alive soldier of the opposing side, and deals Damage to the first one found. Its
 * spawner sets Side and Damage right after instantiating it.
 */
using UnityEngine;

public class BulletCollision : MonoBehaviour
{
    [SerializeField]
    Vector2 m_collision;

    bool m_hitEnemy;
    public Side Side { get; set; }

    public int Damage { get; set; }

    void Start()
    {

    }

    void Update()
    {
        if (!m_hitEnemy)
        {
            CheckCollision();
        }
    }

    /// <summary>
    /// Each axis is tested on its own: with m_collision (0.5, 0.3), a soldier 0.4 away in x and 0.2
    /// away in y is hit, but one 0.4 away in y is skipped. Only the first match in list order takes
    /// damage.
    /// </summary>
    void CheckCollision()
    {
        var enemies = GameController.Instance.FindAliveSoldier(
            GameController.Instance.EnemyOfSide(Side));

        foreach (var soldier in enemies)
        {
            Vector2 soldierPos = soldier.Position;
            if (Mathf.Abs(transform.position.y - soldierPos.y) > m_collision.y)
            {
                continue;
            }

            if (Mathf.Abs(transform.position.x - soldierPos.x) > m_collision.x)
            {
                continue;
            }

            m_hitEnemy = true;
            soldier.HitDamage(Damage);
            break;
        }
    }
}
