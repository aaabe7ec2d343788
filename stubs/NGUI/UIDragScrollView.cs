// Stand-in for NGUI's UIDragScrollView: passes the presses and drags on an item to the scroll view it sits in.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    private UIScrollView mScrollView;

    UIScrollView Target()
    {
        if (mScrollView == null)
        {
            mScrollView = GetComponentInParent<UIScrollView>();
        }
        return enabled ? mScrollView : null;
    }

    void OnPress(bool pressed)
    {
        UIScrollView view = Target();
        if (view != null)
        {
            view.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        UIScrollView view = Target();
        if (view != null)
        {
            view.Drag(delta);
        }
    }
}
