// Stand-in for the Unity engine: the host loop that runs frames, scenes and object lifecycles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static event Action Resetting;

    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Coroutine> coroutines = new();
    static List<MonoBehaviour> startQueue = new();
    static readonly List<KeyValuePair<Object, float>> destroyQueue = new();
    static List<Component> deferred = new();
    static int loadDepth;
    static readonly List<KeyValuePair<string, Action>> scenes = new();
    internal static int activeScene;
    internal static string activeSceneName = "";
    static int pendingScene = -1;
    static float fixedAccumulator;
    static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new();

    internal static bool Loading => loadDepth > 0;
    internal static int SceneCount => scenes.Count;
    internal static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);
    internal static void RequestLoad(int index) { pendingScene = index; }

    public static void Reset()
    {
        pendingScene = -1;
        DestroyRoots(false);
        objects.Clear();
        behaviours.Clear();
        coroutines.Clear();
        startQueue.Clear();
        destroyQueue.Clear();
        deferred.Clear();
        loadDepth = 0;
        fixedAccumulator = 0;
        Physics.pairs.Clear();
        // PlayerPrefs are wiped on every Reset, unlike Unity, where saved keys persist between
        // sessions.
        PlayerPrefs.DeleteAll();
        Time.Reset();
        Input.Reset();
        Screen.width = 1280;
        Screen.height = 720;
        Application.bundleIdentifier = "com.company.game";
        Application.openedURLs.Clear();
        Debug.messages.Clear();
        scenes.Clear();
        activeScene = 0;
        activeSceneName = "";
        RenderTexture.active = null;
        Resetting?.Invoke();
    }

    public static void Step(float dt = 0.02f)
    {
        if (pendingScene >= 0)
        {
            int index = pendingScene;
            pendingScene = -1;
            DestroyRoots(true);
            activeScene = index;
            activeSceneName = scenes[index].Key;
            Load(scenes[index].Value);
        }
        Input.BeginFrame();
        Time.Advance(dt);
        RunStarts();

        float frameDelta = Time.deltaTime;
        fixedAccumulator += frameDelta;
        // Catch-up has no limit here, unlike Unity, which stops at Time.maximumDeltaTime. For
        // example, a 0.1 frame with a fixedDeltaTime of 0.02 runs five FixedUpdates. The 1e-6
        // tolerance keeps the fifth step even when float sums leave the accumulator just under
        // 0.02.
        while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
        {
            fixedAccumulator -= Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            CallAll("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
        }
        Time.deltaTime = frameDelta;

        // Only FixedUpdate and Update are sent each frame, unlike Unity, which also sends
        // LateUpdate after Update.
        CallAll("Update");
        ResumeCoroutines(0);
        ResumeCoroutines(2);

        for (int i = 0; i < destroyQueue.Count; i++)
            if (destroyQueue[i].Value <= Time.time + 1e-5f)
            {
                var obj = destroyQueue[i].Key;
                destroyQueue.RemoveAt(i--);
                DestroyNow(obj);
            }
        Input.EndFrame();
        coroutines.RemoveAll(c => c.done);
        behaviours.RemoveAll(b => b.destroyed);
    }

    public static void Run(float seconds, float dt = 0.02f)
    {
        for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--)
            Step(dt);
    }

    public static void RegisterScene(string name, Action build)
    {
        scenes.Add(new KeyValuePair<string, Action>(name, build));
    }

    // Runs build like a scene being read: Awake/OnEnable of everything it creates wait until it returns.
    public static void Load(Action build)
    {
        loadDepth++;
        try
        {
            build();
        }
        finally
        {
            if (--loadDepth == 0)
            {
                var list = deferred;
                deferred = new List<Component>();
                foreach (var c in list)
                    c.deferred = false;
                foreach (var c in list)
                    Refresh(c);
            }
        }
    }

    static void DestroyRoots(bool keepMarked)
    {
        foreach (var go in objects.ToArray())
            if (!go.destroyed && go.transform.parentT == null && !(keepMarked && go.keepOnLoad))
                DestroyNow(go);
    }

    internal static void Register(Component c)
    {
        if (c is MonoBehaviour mb)
            behaviours.Add(mb);
        if (Loading)
        {
            c.deferred = true;
            deferred.Add(c);
        }
    }

    // Brings a component's Awake/OnEnable/OnDisable state in line with its object's state.
    internal static void Refresh(Component c)
    {
        if (c.destroyed || c.deferred)
            return;
        var mb = c as MonoBehaviour;
        if (!c.awoken && c.go.activeInHierarchy && !c.destroying)
        {
            c.awoken = true;
            if (mb != null)
                Send(mb, "Awake");
            if (c.destroyed)
                return;
        }
        bool active = c.go.activeInHierarchy && !c.destroying;
        bool want = c.awoken && active && (!(c is Behaviour b) || b.enabled);
        if (want != c.enabledState)
        {
            c.enabledState = want;
            if (mb != null)
            {
                if (want && !mb.started && !mb.queued)
                {
                    mb.queued = true;
                    startQueue.Add(mb);
                }
                Send(mb, want ? "OnEnable" : "OnDisable");
            }
        }
        if (!active && mb != null)
            mb.StopAllCoroutines();
    }

    internal static void RefreshTree(GameObject go)
    {
        foreach (var c in go.components.ToArray())
            Refresh(c);
        foreach (var child in go.transform.children.ToArray())
            RefreshTree(child.gameObject);
    }

    static void RunStarts()
    {
        while (startQueue.Count > 0)
        {
            var list = startQueue;
            startQueue = new List<MonoBehaviour>();
            foreach (var b in list)
            {
                b.queued = false;
                if (b.destroyed || b.started || !b.enabledState)
                    continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine)
                    b.StartCoroutine(routine);
            }
        }
    }

    static void CallAll(string message)
    {
        foreach (var b in behaviours.ToArray())
            if (b.started && b.enabledState && !b.destroyed)
                Send(b, message);
    }

    // phase 0: after Update, 2: end of frame.
    static void ResumeCoroutines(int phase)
    {
        foreach (var co in coroutines.ToArray())
        {
            if (co.done)
                continue;
            object wait = co.wait;
            bool ready = wait is WaitForEndOfFrame ? phase == 2
                : phase == 0 && co.frame < Time.frameCount && (wait is WaitForSeconds ? Time.time >= co.until - 1e-5f
                    : wait is Coroutine other ? other.done
                    : true);
            if (ready)
                co.Advance();
        }
    }

    // Messages are found by name on the class and its bases, any access level, most derived first.
    static MethodInfo FindMethod(Type type, string name, bool withArg)
    {
        if (methods.TryGetValue((type, name, withArg), out var found))
            return found;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = type; t != null && found == null; t = t.BaseType)
            foreach (var m in t.GetMethods(flags))
                if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (withArg ? 1 : 0))
                {
                    found = m;
                    break;
                }
        return methods[(type, name, withArg)] = found;
    }

    internal static object Send(MonoBehaviour target, string message, object arg = null)
    {
        var m = FindMethod(target.GetType(), message, arg != null);
        if (m == null)
            return null;
        try
        {
            return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, target);
            return null;
        }
    }

    internal static void SendToObject(GameObject go, string message, object arg, bool awokenOnly)
    {
        foreach (var c in go.components.ToArray())
            if (c is MonoBehaviour mb && !c.destroyed && (c.awoken || !awokenOnly))
                Send(mb, message, arg);
    }

    internal static void QueueDestroy(Object obj, float delay)
    {
        destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
    }

    internal static void DestroyNow(Object obj)
    {
        if (obj == null)
            return;
        var comp = obj as Component;
        if (obj is GameObject go)
        {
            go.destroying = true;
            RefreshTree(go);
            var tree = new List<GameObject>();
            go.CollectTree(tree);
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c.awoken && c is MonoBehaviour mb)
                        Send(mb, "OnDestroy");
            go.transform.SetParentRaw(null);
            foreach (var g in tree)
            {
                objects.Remove(g);
                foreach (var c in g.components)
                    c.destroyed = true;
                g.destroyed = true;
            }
        }
        else if (comp is Transform)
            Debug.LogError("Destroying the transform component is not permitted.");
        else if (comp != null)
        {
            comp.destroying = true;
            Refresh(comp);
            if (comp.awoken && comp is MonoBehaviour mb)
                Send(mb, "OnDestroy");
            comp.go.components.Remove(comp);
            comp.destroyed = true;
        }
        else
            obj.destroyed = true;
    }
}
