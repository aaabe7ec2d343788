// Stand-in for NGUI's TweenTransform: moves the object from one marker object's place and scale to another's.
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor)
    {
        if (from == null || to == null)
        {
            return;
        }
        transform.position = from.position + (to.position - from.position) * factor;
        transform.localScale = from.localScale + (to.localScale - from.localScale) * factor;
    }
}
