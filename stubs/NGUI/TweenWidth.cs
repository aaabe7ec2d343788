// Stand-in for NGUI's TweenWidth: moves the width of the widget on its object.
using System;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.width = (int)Math.Round(from + (to - from) * factor);
        }
    }
}
