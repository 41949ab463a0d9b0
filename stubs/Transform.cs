// Stand-in for the Unity engine: Transform and RectTransform (local values, world computed through parents).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Transform parentT;
    internal List<Transform> children = new();

    internal Transform() { }

    internal override void ResetForCopy(GameObject owner)
    {
        base.ResetForCopy(owner);
        parentT = null;
        children = new List<Transform>();
    }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position
    {
        get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
        set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
        set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }

    public Vector3 eulerAngles
    {
        get { return rotation.eulerAngles; }
        set { rotation = Quaternion.Euler(value); }
    }

    /// <summary>
    /// Parent scales multiply axis by axis and ignore rotation, while Unity derives lossyScale from
    /// the world matrix, so rotated, unevenly scaled parents give other values.
    /// </summary>
    public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
    public Vector3 forward => rotation * Vector3.forward;

    public Transform parent
    {
        get { return parentT; }
        set { SetParent(value, true); }
    }

    public Transform root => parentT == null ? this : parentT.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent) { SetParent(parent, true); }

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (parent == null)
            parent = null; // a destroyed parent counts as none
        for (var t = parent; t != null; t = t.parentT)
            if (t == this)
                return;
        Vector3 p = position, s = lossyScale;
        Quaternion r = rotation;
        SetParentRaw(parent);
        if (worldPositionStays)
        {
            position = p;
            rotation = r;
            localScale = parent == null ? s : Divide(s, parent.lossyScale);
        }
        Engine.RefreshTree(gameObject);
    }

    internal void SetParentRaw(Transform parent)
    {
        parentT?.children.Remove(this);
        parentT = parent;
        parent?.children.Add(this);
    }

    public Vector3 TransformPoint(Vector3 point)
    {
        var p = localPosition + localRotation * Vector3.Scale(localScale, point);
        return parentT == null ? p : parentT.TransformPoint(p);
    }

    public Vector3 InverseTransformPoint(Vector3 point)
    {
        var p = parentT == null ? point : parentT.InverseTransformPoint(point);
        return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
    }

    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
        var direction = worldPosition - position;
        if (direction.sqrMagnitude > 1e-10f)
            rotation = Quaternion.LookRotation(direction, worldUp);
    }

    static Vector3 Divide(Vector3 a, Vector3 b) =>
        new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;

    internal RectTransform() { }
}
