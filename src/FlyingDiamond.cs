/*
 * After WaitTime seconds, tweens the object to TargetTransform's position while it spins AngleZ
 * degrees about z, and destroys it once MoveTime has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FlyingDiamond : MonoBehaviour
{
    public Transform TargetTransform;
    public float WaitTime = 0.5f;
    public float MoveTime = 1f;
    public float AngleZ = 360f;

    public void StartAnimate()
    {
        StartCoroutine(MoveTo());
    }

    IEnumerator MoveTo()
    {
        yield return new WaitForSeconds(WaitTime);
        // The target position is read once here, so a target that moves later is not followed.
        transform.DOMove(TargetTransform.position, MoveTime, false);
        transform.DORotate(Vector3.back * AngleZ, MoveTime, RotateMode.FastBeyond360);
        yield return new WaitForSeconds(MoveTime);
        DestroyObject(this.gameObject);
    }
}
