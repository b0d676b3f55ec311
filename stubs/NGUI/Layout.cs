// Stand-in for NGUI's layout (UIGrid) and scrolling (UIScrollView, UIDragScrollView): the grid places its children
// in cells; the scroll view keeps its position and resets it.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }

    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    // Lays the children out once when it starts and again each time it is enabled, then turns itself off.
    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    // Children in order (by name when sorted alphabetically) go cell by cell: along x for Horizontal, down y for
    // Vertical, starting a new line after maxPerLine cells.
    public void Reposition()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, pos.z)
                : new Vector3(cellWidth * y, -cellHeight * x, pos.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPosition;
    bool mStarted;

    void Awake()
    {
        mStartPosition = transform.localPosition;
        mStarted = true;
    }

    // Moves the content back to where it began, its first items in view.
    public void ResetPosition()
    {
        if (mStarted) transform.localPosition = mStartPosition;
    }
}

// Lets dragging an item move its scroll view; the scroll view is the nearest one above it when not set.
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>();
    }
}
