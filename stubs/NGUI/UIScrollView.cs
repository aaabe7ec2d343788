// Stand-in for NGUI's UIScrollView: content dragged along its axis; drag amount 0 shows the first widget, 1 brings the last one to the start.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    [NonSerialized]
    public OnDragNotification onDragFinished;

    private Vector3 mStart;
    private bool mDragged;

    void Awake()
    {
        mStart = transform.localPosition;
    }

    bool MovesX
    {
        get { return movement != Movement.Vertical; }
    }

    bool MovesY
    {
        get { return movement != Movement.Horizontal; }
    }

    // How far the content reaches from its first widget to its last, along x (rightwards) and y (downwards).
    Vector2 Span()
    {
        float xMin = 0f, xMax = 0f, yMin = 0f, yMax = 0f;
        bool any = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Vector3 p = UIWidget.PositionIn(w.transform, transform);
            xMin = any ? Math.Min(xMin, p.x) : p.x;
            xMax = any ? Math.Max(xMax, p.x) : p.x;
            yMin = any ? Math.Min(yMin, p.y) : p.y;
            yMax = any ? Math.Max(yMax, p.y) : p.y;
            any = true;
        }
        return new Vector2(xMax - xMin, yMax - yMin);
    }

    // Scrolls to the given amounts (0 to 1) along x and y; there are no scroll bars here to update.
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Vector2 span = Span();
        Vector3 p = transform.localPosition;
        if (MovesX)
        {
            p.x = mStart.x - Math.Min(1f, Math.Max(0f, x)) * span.x;
        }
        if (MovesY)
        {
            p.y = mStart.y + Math.Min(1f, Math.Max(0f, y)) * span.y;
        }
        transform.localPosition = p;
    }

    // Called by UIDragScrollView as the player presses and releases on the content.
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mDragged = false;
        }
        else if (mDragged)
        {
            mDragged = false;
            if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    // Called by UIDragScrollView as the player drags the content by delta; it stays within the content's span.
    public void Drag(Vector2 delta)
    {
        Vector2 span = Span();
        Vector3 p = transform.localPosition;
        if (MovesX)
        {
            p.x = Math.Min(mStart.x, Math.Max(mStart.x - span.x, p.x + delta.x));
        }
        if (MovesY)
        {
            p.y = Math.Max(mStart.y, Math.Min(mStart.y + span.y, p.y + delta.y));
        }
        transform.localPosition = p;
        mDragged = true;
    }
}
