/*
 * Schedules the destruction of its own game object m_delay seconds after Start.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour
{
    [SerializeField]
    float m_delay;
    void Start()
    {
        DestroyObject(this.gameObject, m_delay);
    }

    void Update()
    {

    }
}
