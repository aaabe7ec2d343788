// Stand-in for NGUI's UIGrid: lays out its active children in cells of cellWidth x cellHeight, maxPerLine to a line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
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

    // The index-th child of the grid.
    public Transform GetChild(int index)
    {
        // This stub indexes the raw transform children, so it counts inactive children and ignores
        // the sorting setting, unlike NGUI, whose GetChild picks from the filtered, sorted child
        // list that Reposition lays out.
        return transform.GetChild(index);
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
        if (sorting == Sorting.Alphabetic)
        {
            children = children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
        }
        else if (sorting == Sorting.Horizontal)
        {
            children = children.OrderBy(t => t.localPosition.x).ToList();
        }
        else if (sorting == Sorting.Vertical)
        {
            children = children.OrderByDescending(t => t.localPosition.y).ToList();
        }
        for (int i = 0; i < children.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int place = maxPerLine > 0 ? i % maxPerLine : i;
            int column = arrangement == Arrangement.Horizontal ? place : line;
            int row = arrangement == Arrangement.Horizontal ? line : place;
            Transform t = children[i];
            t.localPosition = new Vector3(cellWidth * column, 0f - cellHeight * row, t.localPosition.z);
        }
    }
}
