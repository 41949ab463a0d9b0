// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, started, enabledState, deferred, destroying, queued;

    public GameObject gameObject => go;
    public Transform transform => go.transformRef;

    internal override string GetName() => (object)go != null ? go.name : base.GetName();

    internal override void SetName(string value)
    {
        if ((object)go != null)
            go.name = value;
        else
            base.SetName(value);
    }

    internal virtual void ResetForCopy(GameObject owner)
    {
        go = owner;
        awoken = started = enabledState = deferred = destroying = queued = false;
    }

    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
}

public class Behaviour : Component
{
    bool enabledValue = true;

    public bool enabled
    {
        get { return enabledValue; }
        set
        {
            if (enabledValue == value)
                return;
            enabledValue = value;
            if ((object)go != null)
                Engine.Refresh(this);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    List<Coroutine> running = new();

    internal override void ResetForCopy(GameObject owner)
    {
        base.ResetForCopy(owner);
        running = new List<Coroutine>();
    }

    // The first part runs at once; the rest is resumed by the engine loop.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (routine == null)
            return null;
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        running.RemoveAll(c => c.done);
        var co = new Coroutine(this, routine);
        running.Add(co);
        Engine.coroutines.Add(co);
        co.Advance();
        return co;
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null && routine.owner == this)
            routine.done = true;
    }

    public void StopAllCoroutines()
    {
        foreach (var co in running)
            co.done = true;
        running.Clear();
    }
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal bool done;
    internal object wait;
    internal int frame;
    internal float until;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        this.routine = routine;
    }

    internal void Advance()
    {
        while (true)
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, owner);
                more = false;
            }
            if (!more || done)
            {
                done = true;
                return;
            }
            object y = routine.Current;
            if (y is IEnumerator nested)
                y = owner.StartCoroutine(nested);
            if (y is Coroutine inner && inner.done)
                continue;
            wait = y;
            frame = Time.frameCount;
            if (y is WaitForSeconds seconds)
                until = Time.time + seconds.seconds;
            return;
        }
    }
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }
