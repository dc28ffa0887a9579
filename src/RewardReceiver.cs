using UnityEngine;

/// <summary>
/// Base for objects that react to a rewarded video: OnReward marks the reward and calls Disable
/// when the type matches m_RewardType. Reset is subscribed to GameplayCanvas.OnLevelReloaded from
/// Start until destruction.
/// </summary>
public abstract class RewardReceiver : MonoBehaviour
{
    protected RewardType m_RewardType;
    protected bool m_HasReward;

    public abstract void Disable();

    protected virtual void Start()
    {
        GameplayCanvas.Instance.OnLevelReloaded += Reset;
    }

    protected virtual void OnDestroy()
    {
        GameplayCanvas.Instance.OnLevelReloaded -= Reset;
    }

    public virtual void OnReward(RewardType type, int value)
    {
        if (m_RewardType == type)
        {
            m_HasReward = true;
            Disable();
        }
    }

    public virtual void Reset(int level = 0)
    {
    }
}
