// Stand-in for NGUI's layout helpers: UIGrid (lays its active children out in cells) and
// UIScrollView (its content goes back to where it started).
using System;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row (or column when vertical); 0 puts them all on one line.</summary>
    public int maxPerLine;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Places the active children in order, the first at the grid's origin, rows going down.</summary>
    public void Reposition()
    {
        Transform[] children = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
        for (int i = 0; i < children.Length; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
            int x = arrangement == Arrangement.Horizontal ? cell : line, y = arrangement == Arrangement.Horizontal ? line : cell;
            float z = children[i].localPosition.z;
            children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    [NonSerialized] Vector3 mStart;

    void Awake() { mStart = transform.localPosition; }

    public void ResetPosition() { transform.localPosition = mStart; }
}
