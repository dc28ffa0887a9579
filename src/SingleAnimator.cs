/*
 * Plays a sprite sequence on its SpriteRenderer at framesPerSecond times speed, either looping or
 * holding on the last frame.
 */
using UnityEngine;

public class SingleAnimator : MonoBehaviour
{
    public Sprite[] sprites;

    public float delay;
    public float speed;
    public float framesPerSecond;
    public bool is_loop;

    SpriteRenderer spriteRenderer;
    float m_time;

    /// <summary>
    /// Zero values in the Inspector fall back to a speed of 1 and 12 frames per second.
    /// </summary>
    void OnValidate()
    {
        if (speed == 0f)
        {
            speed = 1f;
        }

        if (framesPerSecond == 0f)
        {
            framesPerSecond = 12f;
        }
    }

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        m_time = 0f;
    }

    void Update()
    {
        m_time += Time.deltaTime;
        if (sprites.Length == 0)
        {
            return;
        }

        // Example: after 1 s at 12 fps and speed 1 the index is 12; with 8 sprites, looping shows
        // frame 4 and non-looping holds frame 7.
        int frameIdx = (int)(m_time * framesPerSecond * speed);
        if (!is_loop)
        {
            // Non-looping playback stops on the last frame.
            if (frameIdx >= sprites.Length)
            {
                frameIdx = sprites.Length - 1;
            }
        }

        frameIdx %= sprites.Length;

        spriteRenderer.sprite = sprites[frameIdx];
    }
}
