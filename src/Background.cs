/*
 * Publishes the instance whose Awake ran last as Instance, and exposes its own sprite renderer and
 * the renderer on its child named "boundary", so other code can reach both without holding a
 * reference.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer m_Background;
    [SerializeField]
    SpriteRenderer m_Boundary;
    public static Background Instance { get; private set; }

    public SpriteRenderer BackgroundSprite
    {
        get
        {
            return m_Background;
        }
    }

    public SpriteRenderer BoundarySprite
    {
        get
        {
            return m_Boundary;
        }
    }

    void Awake()
    {
        Instance = this;
        // Awake overwrites both serialized references; a missing "boundary" child makes Find
        // return null and the GetComponent call throw.
        m_Background = GetComponent<SpriteRenderer>();
        m_Boundary = transform.Find("boundary").GetComponent<SpriteRenderer>();
    }
}
