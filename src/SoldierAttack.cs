/*
 * Runs one soldier's attack loop by stepping through m_sprites at m_fps, turning toward Enemy at
 * the start of each cycle and dealing damage once per cycle on m_damageFrameIndex. A ranged
 * soldier spawns m_bullet aimed along x and tagged with its damage and side for BulletCollision; a
 * melee soldier hits directly when the x gap is small enough. On the last frame it asks
 * GameController.CanAttack whether to go on; if not, it clears Enemy and re-enables the idle
 * component. Enabling it stops idling and movement.
 */
using UnityEngine;

[RequireComponent(typeof(SoldierComponent))]
public class SoldierAttack : MonoBehaviour
{
    [SerializeField]
    Sprite[] m_sprites;
    [SerializeField]
    float m_fps;
    [SerializeField]
    int m_damageFrameIndex;
    [SerializeField]
    int m_damage;
    [SerializeField]
    float m_attackRange;

    [SerializeField]
    GameObject m_bullet;
    [SerializeField]
    float m_bulletSpeed;

    SoldierComponent m_soldierComponent;
    SpriteRenderer m_spriteRenderer;

    float m_time;
    /// <summary>
    /// Starts at -1 so that the first Update counts as a new frame even when the index is 0.
    /// </summary>
    int m_frame = -1;
    /// <summary>
    /// Stops the damage from being dealt more than once while the damage frame lasts several
    /// Updates.
    /// </summary>
    bool m_checkHit;

    SoldierComponent m_enemy;
    AudioSource m_AudioSource;
    public SoldierComponent Enemy
    {
        get
        {
            return m_enemy;
        }
        set
        {
            // Setting the enemy also turns the soldier toward it; a null enemy, or one at the same
            // or a smaller x, makes the soldier face left.
            m_enemy = value;
            if (Enemy != null && Enemy.Position.x > m_soldierComponent.Position.x)
            {
                m_soldierComponent.HeadLeft = false;
            }
            else
            {
                m_soldierComponent.HeadLeft = true;
            }
        }
    }

    public float AttackRange
    {
        get
        {
            return m_attackRange;
        }
        set
        {
            m_attackRange = value;
        }
    }

    public int Damage
    {
        get
        {
            return m_damage;
        }
        set
        {
            m_damage = value;
        }
    }

    public int DamageFrameIdx
    {
        get
        {
            return m_damageFrameIndex;
        }
        set
        {
            m_damageFrameIndex = value;
        }
    }

    public float BulletSpeed
    {
        get
        {
            return m_bulletSpeed;
        }
        set
        {
            m_bulletSpeed = value;
        }
    }

    public float FPS
    {
        get
        {
            return m_fps;
        }
        set
        {
            m_fps = value;
        }
    }

    public float DPS
    {
        get
        {
            // One cycle lasts m_sprites.Length / FPS seconds, and this is the damage per cycle
            // divided by that time: 8 sprites at 12 fps with damage 6 give 6 / (8/12) = 9.
            return 1f / (m_sprites.Length / FPS) * Damage;
        }
    }

    void OnValidate()
    {
        if (m_fps == 0f)
        {
            m_fps = 12f;
        }

        // These checks only log errors and keep the values; Update returns early on an empty
        // array.
        if (m_sprites == null || m_sprites.Length == 0)
        {
            Debug.LogError("invalid sprite idle anim for soldier: " + this.gameObject.name);

        }

        if (m_damageFrameIndex >= m_sprites.Length)
        {
            Debug.LogError("invalid damage frame index for soldier: " + this.gameObject.name);
        }
    }

    void Awake()
    {
        m_soldierComponent = GetComponent<SoldierComponent>();
        m_spriteRenderer = m_soldierComponent.SpriteRenderer;
    }

    void Start()
    {
        m_time = 0f;
        m_checkHit = false;

        m_AudioSource=GetComponent<AudioSource>();
        // Sound is muted once, at Start, by setting the volume to 0, so a later change to the
        // setting does not reach this source.
        if(m_AudioSource && !AudioManager.getInstance().IsEnableSFX)
        {
            m_AudioSource.volume=0.0f;
        }
    }

    /// <summary>
    /// Awake runs before OnEnable, so m_soldierComponent is already cached here.
    /// </summary>
    void OnEnable()
    {
        m_soldierComponent.IdleComp.enabled = false;
        m_soldierComponent.MoveComp.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        m_time += Time.deltaTime;
        if (m_sprites.Length == 0)
        {
            return;
        }

        // Example: at 12 fps, 0.5 s gives frame 6, which shows sprite 2 of 4; the raw count keeps
        // rising, so each new cycle still changes m_frame.
        int frameIdx = (int)(m_time * m_fps);
        // A frame lasts several ticks: the flag resets and the sound plays on its first tick only.
        bool newFrame = frameIdx != m_frame;
        m_frame = frameIdx;
        frameIdx %= m_sprites.Length;

        m_spriteRenderer.sprite = m_sprites[frameIdx];
        // At the start of each cycle the hit is re-armed and the soldier turns toward the enemy
        // again, since the enemy may have moved past it.
        if (frameIdx == 0 && newFrame)
        {
            m_checkHit = false;
            if (Enemy != null && Enemy.Position.x > m_soldierComponent.Position.x)
            {
                m_soldierComponent.HeadLeft = false;
            }
            else
            {
                m_soldierComponent.HeadLeft = true;
            }
        }
        // A damage frame index outside the sprite range never matches, so no damage is dealt. With
        // no Enemy the flag stays clear, so a hit can still happen during this frame once Enemy is
        // set.
        if (frameIdx == m_damageFrameIndex && !m_checkHit)
        {
            if (Enemy != null)
            {
                if (m_bullet != null)
                {
                    // The bullet shares this soldier's parent but starts at its world position,
                    // and moves only along x, toward the enemy, at m_bulletSpeed.
                    GameObject bulletGO = Instantiate(m_bullet, gameObject.transform.parent);
                    bulletGO.transform.position = transform.position;
                    Move2DScript move = bulletGO.GetComponent<Move2DScript>();
                    float direction = Enemy.transform.position.x - bulletGO.transform.position.x;
                    move.VelocX = direction > 0? m_bulletSpeed : - m_bulletSpeed; 
                    move.VelocY = 0;

                    BulletCollision collision = bulletGO.GetComponent<BulletCollision>();
                    collision.Damage = Damage;
                    collision.Side = m_soldierComponent.Side;
                }
                else
                {
                    // The melee test uses only the x gap, while CanAttack also weighs y; an enemy
                    // that has left this gap is not damaged, but the cycle still counts as hit.
                    if (Mathf.Abs(Enemy.transform.position.x - transform.position.x) < AttackRange)
                    {
                        Enemy.HitDamage(m_damage);
                    }
                }

                m_checkHit = true;
            }
        }

        // On the last frame the attack stops if GameController is gone or CanAttack fails, which
        // includes a null Enemy; otherwise the sound plays once.
        if(frameIdx==m_sprites.Length-1)
        {
            if (!GameController.Instance || !GameController.Instance.CanAttack(m_soldierComponent, Enemy))
            {
                Enemy = null;
                m_soldierComponent.IdleComp.enabled = true;
                return;
            }

            if(m_AudioSource && newFrame)
            {
                m_AudioSource.Play();
            }
        }
    }
}
