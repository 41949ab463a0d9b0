// Stand-in for the Unity engine: Object, with null-on-destroy, Destroy, Instantiate and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int lastId;
    internal int id = ++lastId;
    internal bool destroyed;
    internal string objName = "";

    public string name
    {
        // Reading the name of a destroyed object still gives the stored name here, where Unity
        // throws a MissingReferenceException.
        get { return GetName(); }
        set { SetName(value); }
    }

    internal virtual string GetName() => objName;
    internal virtual void SetName(string value) { objName = value; }
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
    public override int GetHashCode() => id;

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);

    internal Object CloneShallow()
    {
        var copy = (Object)MemberwiseClone();
        copy.id = ++lastId;
        copy.destroyed = false;
        return copy;
    }

    public static void Destroy(Object obj, float t = 0f)
    {
        if (!Dead(obj))
            Engine.QueueDestroy(obj, t);
    }

    public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

    public static void DontDestroyOnLoad(Object target)
    {
        var go = target as GameObject ?? (target as Component)?.gameObject;
        if (go != null)
            go.transform.root.gameObject.keepOnLoad = true;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy(original, null, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Copy(original, parent, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

    // Copies the whole GameObject tree, then points references into the tree at the copies.
    static Object Copy(Object original, Transform parent, Vector3 position, Quaternion rotation)
    {
        if (Dead(original))
            throw new ArgumentException("The Object you want to instantiate is null.");
        var source = original as GameObject ?? (original as Component)?.gameObject;
        if (source == null)
        {
            var plain = original.CloneShallow();
            plain.name = original.name + "(Clone)";
            return plain;
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var copies = new List<Component>();
        var root = CopyTree(source, null, map, copies);
        root.name = source.name + "(Clone)";
        root.transform.SetParentRaw(parent);
        root.transform.position = position;
        root.transform.rotation = rotation;
        foreach (var c in copies)
            CopyFields(c, c.GetType(), map);
        if (!Engine.Loading)
            Engine.RefreshTree(root);
        return (Object)map[original];
    }

    static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> copies)
    {
        var go = new GameObject(source);
        map[source] = go;
        foreach (var c in source.components)
        {
            var copy = (Component)c.CloneShallow();
            copy.ResetForCopy(go);
            map[c] = copy;
            go.components.Add(copy);
            if (copy is Transform)
            {
                go.transformRef = (Transform)copy;
                go.transformRef.SetParentRaw(parent);
            }
            else
                copies.Add(copy);
        }
        foreach (var c in go.components)
            if (!(c is Transform))
                Engine.Register(c);
        foreach (var child in source.transform.children)
            CopyTree(child.gameObject, go.transform, map, copies);
        return go;
    }

    static bool IsEngineBase(Type t) =>
        t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || typeof(Transform).IsAssignableFrom(t);

    /// <summary>
    /// Every instance field of a script class is copied here, private non-serialized ones included,
    /// whereas Unity's Instantiate copies only serialized fields and leaves the others at their
    /// initial values.
    /// </summary>
    static void CopyFields(object target, Type type, Dictionary<object, object> map)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            foreach (var f in t.GetFields(flags))
            {
                var value = f.GetValue(target);
                var copied = typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(value, map);
                if (!ReferenceEquals(value, copied))
                    f.SetValue(target, copied);
            }
    }

    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    // Objects in the tree map to their copies; arrays, lists, other collections and [Serializable]
    // plain classes are copied; running coroutines are not carried over.
    static object CopyValue(object value, Dictionary<object, object> map)
    {
        if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            return value;
        if (value is Coroutine)
            return null;
        if (map.TryGetValue(value, out var done))
            return done;
        if (value is Object)
            return value;
        var type = value.GetType();
        object copy;
        if (value is Array source && source.Rank == 1)
        {
            var array = (Array)source.Clone();
            map[value] = copy = array;
            for (int i = 0; i < array.Length; i++)
                array.SetValue(CopyValue(array.GetValue(i), map), i);
        }
        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type);
            map[value] = copy = list;
            foreach (var item in (IList)value)
                list.Add(CopyValue(item, map));
        }
        else if (type.Namespace == "System.Collections.Generic" && type.GetConstructor(new[] { type }) != null)
            map[value] = copy = Activator.CreateInstance(type, value);
        else if (type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))
        {
            map[value] = copy = memberwiseClone.Invoke(value, null);
            CopyFields(copy, type, map);
        }
        else
            copy = value;
        return copy;
    }

    // Like Unity's serializer: serialized string, array, List and [Serializable] class fields are never null.
    internal static void FillSerialized(object target, Type type, int depth = 0)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            foreach (var f in t.GetFields(flags))
            {
                var ft = f.FieldType;
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(target) != null)
                    continue;
                if (ft == typeof(string))
                    f.SetValue(target, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1)
                    f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, Activator.CreateInstance(ft));
                else if (depth < 7 && ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null
                    && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.FullName.StartsWith("System."))
                {
                    var value = Activator.CreateInstance(ft);
                    FillSerialized(value, ft, depth + 1);
                    f.SetValue(target, value);
                }
            }
    }

    public static T FindObjectOfType<T>() where T : class => (T)(object)FindObjectOfType(typeof(T));

    public static T[] FindObjectsOfType<T>() where T : class => FindAll(typeof(T), false).ConvertAll(o => (T)(object)o).ToArray();

    public static Object FindObjectOfType(Type type)
    {
        var found = FindAll(type, true);
        return found.Count > 0 ? found[0] : null;
    }

    // Objects on active GameObjects only; Behaviours only while enabled.
    static List<Object> FindAll(Type type, bool first)
    {
        var result = new List<Object>();
        foreach (var go in Engine.objects)
        {
            if (!go.activeInHierarchy)
                continue;
            if (type.IsInstanceOfType(go))
                result.Add(go);
            foreach (var c in go.components)
                if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                    result.Add(c);
            if (first && result.Count > 0)
                break;
        }
        return result;
    }
}
