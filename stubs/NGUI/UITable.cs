// Stand-in for NGUI's UITable: lays out its active children in rows (columns to a row, 0 = one column), each row as tall as its tallest child.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns;
    public float paddingX;
    public float paddingY;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        int perRow = columns > 0 ? columns : 1;
        Box[] bounds = new Box[children.Count];
        float[] widths = new float[perRow];
        float[] heights = new float[(children.Count + perRow - 1) / perRow];
        for (int i = 0; i < children.Count; i++)
        {
            bounds[i] = Bounds(children[i]);
            widths[i % perRow] = System.Math.Max(widths[i % perRow], bounds[i].xMax - bounds[i].xMin);
            heights[i / perRow] = System.Math.Max(heights[i / perRow], bounds[i].yMax - bounds[i].yMin);
        }
        float y = 0f;
        for (int row = 0; row < heights.Length; row++)
        {
            float x = 0f;
            for (int column = 0; column < perRow && row * perRow + column < children.Count; column++)
            {
                int i = row * perRow + column;
                Transform t = children[i];
                // Puts the child's top-left corner at the cell's top-left corner.
                t.localPosition = new Vector3(x + paddingX - bounds[i].xMin, y - paddingY - bounds[i].yMax, t.localPosition.z);
                x += widths[column] + paddingX * 2f;
            }
            y -= heights[row] + paddingY * 2f;
        }
    }

    struct Box
    {
        public float xMin, xMax, yMin, yMax;
    }

    // The rectangle the active widgets under a child cover, in the child's own space.
    static Box Bounds(Transform child)
    {
        bool any = false;
        float xMin = 0f, xMax = 0f, yMin = 0f, yMax = 0f;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            Vector3 p = UIWidget.PositionIn(w.transform, child);
            float left = p.x - w.width * PivotX(w.pivot);
            float top = p.y + w.height * (1f - PivotY(w.pivot));
            float right = left + w.width;
            float bottom = top - w.height;
            xMin = any ? System.Math.Min(xMin, left) : left;
            xMax = any ? System.Math.Max(xMax, right) : right;
            yMin = any ? System.Math.Min(yMin, bottom) : bottom;
            yMax = any ? System.Math.Max(yMax, top) : top;
            any = true;
        }
        return new Box { xMin = xMin, xMax = xMax, yMin = yMin, yMax = yMax };
    }

    // Where the pivot sits across the widget: 0 left, 0.5 centre, 1 right.
    static float PivotX(UIWidget.Pivot pivot)
    {
        string s = pivot.ToString();
        return s.EndsWith("Left") ? 0f : (s.EndsWith("Right") ? 1f : 0.5f);
    }

    // Where the pivot sits up the widget: 0 bottom, 0.5 centre, 1 top.
    static float PivotY(UIWidget.Pivot pivot)
    {
        string s = pivot.ToString();
        return s.StartsWith("Top") ? 1f : (s.StartsWith("Bottom") ? 0f : 0.5f);
    }
}
