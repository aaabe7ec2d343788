// Stand-in for NGUI's UIDragDropItem: an item the player drags and drops; the game overrides its steps.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    private bool mDragging;
    private GameObject mSurface;

    // What the host calls to drag this item onto surface and let go there.
    public void DropOn(GameObject surface)
    {
        OnDragStart();
        mSurface = surface;
        OnDragEnd();
    }

    protected virtual void OnPress(bool isPressed)
    {
    }

    protected virtual void OnDragStart()
    {
        if (enabled)
        {
            mDragging = true;
            OnDragDropStart();
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (mDragging)
        {
            OnDragDropMove(delta);
        }
    }

    protected virtual void OnDragEnd()
    {
        if (mDragging)
        {
            mDragging = false;
            GameObject surface = mSurface;
            mSurface = null;
            OnDragDropRelease(surface);
        }
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        transform.localPosition = transform.localPosition + new Vector3(delta.x, delta.y, 0f);
    }

    // Let go: the grid or table the item came from lays it out again.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        Transform parent = transform.parent;
        if (parent != null)
        {
            UIGrid grid = parent.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.repositionNow = true;
            }
            UITable table = parent.GetComponent<UITable>();
            if (table != null)
            {
                table.repositionNow = true;
            }
        }
    }
}
