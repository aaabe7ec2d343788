// Stand-in for NGUI's UIPanel: the group its widgets are drawn in, with its depth, sorting order and alpha.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;

    [SerializeField]
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}
