/*
 * Spawns number copies of the prefab under this object's parent, each flying to m_target, with
 * start times staggered by m_interval.
 */
using UnityEngine;
using DG.Tweening;

public class FlyingDiamondInitor : MonoBehaviour
{
    [SerializeField]
    Transform m_target;
    [SerializeField]
    FlyingDiamond m_prefab;

    [SerializeField]
    float m_interval = 0.1f;

    public void CreateAnimate(int number)
    {
        // The first copy waits 0.2 s; with the default interval of 0.1, three copies start at 0.2,
        // 0.3 and 0.4 s.
        float wait = 0.2f;
        for (int i = 0; i < number; i++)
        {
            var node = Instantiate(m_prefab, this.transform.parent);
            node.TargetTransform = m_target;
            node.WaitTime = wait;
            wait += m_interval;
            node.StartAnimate();
        }
    }
}
