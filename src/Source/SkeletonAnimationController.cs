/*
 * Starts a Spine animation on one track and subscribes the given callback to that track entry's
 * End event; the class keeps no state.
 */
using UnityEngine;
using System;
using Spine;

public class SkeletonAnimationController:MonoBehaviour
{

    static public void SetEnd(SkeletonAnimation Anim, Action<Spine.AnimationState, int> AnimationEnd, int trackIndex, string animation, bool loop = false)
    {
        TrackEntry track = Anim.state.SetAnimation(trackIndex, animation, loop);
        track.End += new Spine.AnimationState.StartEndDelegate(AnimationEnd);
    }
}
