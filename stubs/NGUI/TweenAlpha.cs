// Stand-in for NGUI's TweenAlpha: moves the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = from + (to - from) * factor;
        }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        UIRect rect = go.GetComponent<UIRect>();
        tween.from = rect != null ? rect.alpha : 1f;
        tween.to = alpha;
        if (duration <= 0f)
        {
            tween.Finish();
        }
        return tween;
    }
}
