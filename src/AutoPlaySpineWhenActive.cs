/*
 * Each time this object is enabled, it restarts the SkeletonGraphic's starting animation on track
 * 0 without looping.
 */
using Spine.Unity;
using UnityEngine;

public class AutoPlaySpineWhenActive : MonoBehaviour
{
    private void OnEnable()
    {
        var skeletonGraphic =  this.GetComponent<SkeletonGraphic>();
        skeletonGraphic.AnimationState.SetAnimation(0, skeletonGraphic.startingAnimation, false);
    }
}
