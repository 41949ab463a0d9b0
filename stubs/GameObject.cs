// Stand-in for the Unity engine: GameObject, its components, activity, tags and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal Transform transformRef;
    internal bool destroying, keepOnLoad;
    bool active = true;

    public int layer;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        objName = name;
        Engine.objects.Add(this);
        transformRef = new Transform { go = this };
        components.Add(transformRef);
    }

    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (var t in components)
            AddComponent(t);
    }

    internal GameObject(GameObject source)
    {
        objName = source.objName;
        layer = source.layer;
        tag = source.tag;
        active = source.active;
        Engine.objects.Add(this);
    }

    public Transform transform => transformRef;
    public bool activeSelf => active;

    public bool activeInHierarchy =>
        !destroyed && !destroying && active && (transformRef.parentT == null || transformRef.parentT.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        // On a destroyed object this stub returns without doing anything, whereas Unity throws a
        // MissingReferenceException when a destroyed GameObject is used.
        if (destroyed || active == value)
            return;
        active = value;
        Engine.RefreshTree(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        // On a destroyed object this stub returns null, whereas Unity throws a
        // MissingReferenceException.
        if (destroyed)
            return null;
        if (typeof(Transform).IsAssignableFrom(type))
            return ReplaceTransform(type);
        var c = (Component)Activator.CreateInstance(type, true);
        if (c is MonoBehaviour)
            FillSerialized(c, type);
        c.go = this;
        components.Add(c);
        Engine.Register(c);
        if (!c.deferred)
            Engine.Refresh(c);
        return c;
    }

    // A RectTransform takes the place of the plain Transform, keeping its values and hierarchy.
    Transform ReplaceTransform(Type type)
    {
        if (type.IsInstanceOfType(transformRef))
            return transformRef;
        var old = transformRef;
        var t = (Transform)Activator.CreateInstance(type, true);
        t.go = this;
        t.localPosition = old.localPosition;
        t.localRotation = old.localRotation;
        t.localScale = old.localScale;
        t.children = old.children;
        foreach (var child in t.children)
            child.parentT = t;
        if (old.parentT != null)
            old.parentT.children[old.parentT.children.IndexOf(old)] = t;
        t.parentT = old.parentT;
        components[components.IndexOf(old)] = t;
        transformRef = t;
        old.destroyed = true;
        return t;
    }

    public T GetComponent<T>()
    {
        foreach (var c in components)
            if (c is T)
                return (T)(object)c;
        return default(T);
    }

    public T[] GetComponents<T>()
    {
        var list = new List<T>();
        foreach (var c in components)
            if (c is T)
                list.Add((T)(object)c);
        return list.ToArray();
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(list, includeInactive, true);
        return list.Count > 0 ? list[0] : default(T);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(list, includeInactive, false);
        return list.ToArray();
    }

    void Collect<T>(List<T> list, bool includeInactive, bool first)
    {
        if (!includeInactive && !activeInHierarchy)
            return;
        foreach (var c in components)
            if (c is T && !(first && list.Count > 0))
                list.Add((T)(object)c);
        foreach (var child in transformRef.children)
            if (!(first && list.Count > 0))
                child.gameObject.Collect(list, includeInactive, first);
    }

    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (var t = transformRef; t != null; t = t.parentT)
            if (includeInactive || t.gameObject.activeInHierarchy)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
        return default(T);
    }

    public void BroadcastMessage(string methodName, object value = null)
    {
        if (!activeInHierarchy)
            return;
        Engine.SendToObject(this, methodName, value, false);
        foreach (var child in transformRef.children.ToArray())
            child.gameObject.BroadcastMessage(methodName, value);
    }

    internal void CollectTree(List<GameObject> list)
    {
        list.Add(this);
        foreach (var child in transformRef.children)
            child.gameObject.CollectTree(list);
    }

    // Active objects only, by exact name.
    public static GameObject Find(string name) => Engine.objects.Find(go => go.objName == name && go.activeInHierarchy);
}
