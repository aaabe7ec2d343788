// Stand-in for NGUI's UIWidget: size, depth, colour and alpha of a drawn UI element (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    /// <summary>
    /// Plain field; NGUI's width setter clamps to minWidth.
    /// </summary>
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // Where t sits in root's space, through its parents' positions and scales (no rotation).
    internal static Vector3 PositionIn(Transform t, Transform root)
    {
        if (t == root)
        {
            return Vector3.zero;
        }
        Vector3 p = t.localPosition;
        for (Transform a = t.parent; a != null && a != root; a = a.parent)
        {
            Vector3 s = a.localScale;
            p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + a.localPosition;
        }
        return p;
    }
}
