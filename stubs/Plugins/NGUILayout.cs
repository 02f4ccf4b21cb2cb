// Stand-in for NGUI's layout and scrolling parts and helpers (UIGrid, UITable, UIDraggablePanel, UIDragPanelContents,
// UICenterOnChild, SpringPanel, NGUIMath, NGUITools), renamed NGUI*. Positions are computed on the engine's transforms.
// References that only code sets are [NonSerialized], so a blank prefab leaves them empty.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>Activates or deactivates the object; activating an object whose children are all off turns them on too.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
    }

    /// <summary>Instantiates the prefab under the parent with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>Detaches a game object from its parent at once, then destroys it at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    /// <summary>Random integer between min and max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }
}

public static class NGUIMath
{
    /// <summary>Bounds of the active widgets under child, in the space of root.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        return Encapsulate(child, p => root.InverseTransformPoint(p));
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

    /// <summary>Bounds of the active widgets under trans, in world space.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans) { return Encapsulate(trans, p => p); }

    static Bounds Encapsulate(Transform under, System.Func<Vector3, Vector3> toSpace)
    {
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (NGUIWidget w in under.GetComponentsInChildren<NGUIWidget>())
        {
            if (!w.enabled) continue;
            Vector2 size = w.relativeSize;
            for (int i = 0; i < 4; ++i)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f * size.x : 0.5f * size.x, (i & 2) == 0 ? -0.5f * size.y : 0.5f * size.y, 0f);
                Vector3 p = toSpace(w.transform.TransformPoint(corner));
                if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
                else b.Encapsulate(p);
            }
        }
        return b;
    }

    /// <summary>Share of the distance a spring of this strength covers in deltaTime.</summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        return 1f - Mathf.Pow(Mathf.Clamp01(1f - 0.001f * strength), ms);
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }
}

/// <summary>Places its children in cells, row after row (or column after column).</summary>
public class NGUIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;
    public bool sorted;
    public bool hideInactive = true;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in NGUITable.Children(transform, sorted, hideInactive))
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ?
                new Vector3(cellWidth * x, -cellHeight * y, depth) :
                new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

/// <summary>Places its children by the size of their widgets: left to right, then downwards after `columns` (0: one row).</summary>
public class NGUITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    public static List<Transform> Children(Transform parent, bool sorted, bool hideInactive)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    public void Reposition()
    {
        List<Transform> children = Children(transform, sorted, hideInactive);
        int rows = columns > 0 ? children.Count / columns + 1 : 1;
        int cols = columns > 0 ? columns : children.Count;
        Bounds[,] bounds = new Bounds[rows, cols];
        Bounds[] boundsCols = new Bounds[cols];
        Bounds[] boundsRows = new Bounds[rows];

        int x = 0, y = 0;
        foreach (Transform t in children)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            b.SetMinMax(Vector3.Scale(b.min, scale), Vector3.Scale(b.max, scale));
            bounds[y, x] = b;
            boundsCols[x].Encapsulate(b);
            boundsRows[y].Encapsulate(b);
            if (++x >= columns && columns > 0) { x = 0; ++y; }
        }

        x = 0; y = 0;
        float xOffset = 0f, yOffset = 0f;
        foreach (Transform t in children)
        {
            Bounds b = bounds[y, x], bc = boundsCols[x], br = boundsRows[y];
            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x + b.min.x - bc.min.x + padding.x;
            float dy = (b.max.y - b.min.y - br.max.y + br.min.y) * 0.5f - padding.y;
            pos.y = -yOffset - b.extents.y - b.center.y + dy;
            xOffset += bc.size.x + padding.x * 2f;
            t.localPosition = pos;
            if (++x >= columns && columns > 0) { x = 0; ++y; xOffset = 0f; yOffset += br.size.y + padding.y * 2f; }
        }
    }
}

/// <summary>A scrolled panel: its transform moves while its clip area moves the other way.</summary>
public class NGUIDraggablePanel : MonoBehaviour
{
    Vector3 mStartPos;
    Vector4 mStartClip;

    public NGUIPanel panel { get { return GetComponent<NGUIPanel>(); } }

    void Awake()
    {
        mStartPos = transform.localPosition;
        if (panel != null) mStartClip = panel.clipRange;
    }

    /// <summary>Stops any spring and scrolls back to where the panel started.</summary>
    public void ResetPosition()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        if (panel != null) panel.clipRange = mStartClip;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        NGUIPanel p = panel;
        if (p == null) return;
        Vector4 cr = p.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        p.clipRange = cr;
    }

    /// <summary>Moves the content back inside the clip area (at once, or by a spring); false when it already is.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        NGUIPanel p = panel;
        if (p == null || p.clipRange.z <= 0f || p.clipRange.w <= 0f) return false;
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
        Vector4 cr = p.clipRange;
        Vector2 minArea = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f), maxArea = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
        Vector2 minRect = new Vector2(b.min.x, b.min.y), maxRect = new Vector2(b.max.x, b.max.y);
        float dx = (maxRect.x - minRect.x) - (maxArea.x - minArea.x), dy = (maxRect.y - minRect.y) - (maxArea.y - minArea.y);
        if (dx > 0f) { minArea.x -= dx; maxArea.x += dx; }
        if (dy > 0f) { minArea.y -= dy; maxArea.y += dy; }
        Vector3 offset = Vector3.zero;
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        if (offset.magnitude <= 0.001f) return false;
        if (instant) MoveRelative(offset);
        else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        return true;
    }
}

/// <summary>Marks an item as content of a draggable panel.</summary>
public class NGUIDragPanelContents : MonoBehaviour
{
    [System.NonSerialized] public NGUIDraggablePanel draggablePanel;
}

/// <summary>Moves a panel to a target local position with a spring, keeping its clip area in place.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    float mThreshold;

    void Update()
    {
        Vector3 before = transform.localPosition;
        if (mThreshold == 0f) mThreshold = Mathf.Max((target - before).magnitude * 0.005f, 0.001f);
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
        bool done = (after - target).magnitude <= mThreshold;
        if (done) after = target;
        transform.localPosition = after;
        NGUIPanel p = GetComponent<NGUIPanel>();
        if (p != null)
        {
            Vector4 cr = p.clipRange;
            cr.x -= after.x - before.x;
            cr.y -= after.y - before.y;
            p.clipRange = cr;
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled) { sp.mThreshold = 0f; sp.enabled = true; }
        return sp;
    }
}

/// <summary>Scrolls its draggable panel so the child nearest the centre of the clip area sits in the middle.</summary>
public class NGUICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void OnEnable() { Recenter(); }

    public void Recenter()
    {
        NGUIDraggablePanel drag = NGUITools.FindInParents<NGUIDraggablePanel>(gameObject);
        if (drag == null) return;
        Transform dt = drag.transform;
        NGUIPanel p = drag.panel;
        Vector4 cr = p != null ? p.clipRange : Vector4.zero;
        Vector3 center = dt.TransformPoint(new Vector3(cr.x, cr.y, 0f));

        float min = float.MaxValue;
        Transform closest = null;
        foreach (Transform t in NGUITable.Children(transform, false, true))
        {
            float d = (t.position - center).sqrMagnitude;
            if (d < min) { min = d; closest = t; }
        }
        if (closest == null) return;
        mCenteredObject = closest.gameObject;
        Vector3 offset = dt.InverseTransformPoint(closest.position) - dt.InverseTransformPoint(center);
        SpringPanel.Begin(drag.gameObject, dt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
