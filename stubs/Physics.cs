// Stand-in for the Unity engine: sphere colliders, rigidbodies, trigger/collision messages, casts and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

[Flags]
public enum RigidbodyConstraints
{
    None = 0, FreezeAll = 126
}

public class Collider : Component
{
    public bool isTrigger;
    public bool enabled = true;

    /// <summary>
    /// Every collider is treated as a sphere here, scaled by the largest absolute axis of its lossy
    /// scale, so Unity's box, capsule and mesh shapes are not modelled.
    /// </summary>
    internal virtual float LocalRadius => 0.5f;
    internal virtual Vector3 LocalCenter => Vector3.zero;
    internal Vector3 WorldCenter => transform.TransformPoint(LocalCenter);

    internal float WorldRadius
    {
        get
        {
            var s = transform.lossyScale;
            return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
    public Vector3 center;
    internal override float LocalRadius => radius;
    internal override Vector3 LocalCenter => center;
}

public class CharacterController : Collider
{
    public float radius = 0.5f;
    internal override float LocalRadius => radius;

    /// <summary>
    /// Moves by the full motion with no collision or sliding and returns nothing, unlike Unity,
    /// which stops at obstacles and returns CollisionFlags.
    /// </summary>
    public void Move(Vector3 motion) { transform.position += motion; }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public RigidbodyConstraints constraints;
}

public class Collision
{
    public Collider collider;
    public GameObject gameObject => collider.gameObject;
}

public struct RaycastHit
{
    public float distance;
    public Collider collider;
}

public struct LayerMask
{
    static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

    public int value;

    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int m) => new LayerMask { value = m };

    /// <summary>
    /// Only the built-in layer names are known here, so a layer name defined in a project's
    /// settings gives -1.
    /// </summary>
    public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
}

public static class Physics
{
    public const int DefaultRaycastLayers = -5;

    internal static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> pairs = new();

    static List<Collider> ActiveColliders()
    {
        var list = new List<Collider>();
        foreach (var go in Engine.objects)
            if (go.activeInHierarchy)
                foreach (var c in go.components)
                    if (c is Collider col && col.enabled)
                        list.Add(col);
        return list;
    }

    internal static void Simulate(float dt)
    {
        foreach (var go in Engine.objects.ToArray())
            if (go.activeInHierarchy)
                foreach (var rb in go.GetComponents<Rigidbody>())
                {
                    // No gravity is applied in this stub, and only the exact FreezeAll value stops
                    // movement.
                    if (rb.constraints == RigidbodyConstraints.FreezeAll)
                        continue;
                    rb.transform.position += rb.velocity * dt;
                }

        var cols = ActiveColliders();
        var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
        for (int i = 0; i < cols.Count; i++)
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider a = cols[i], b = cols[j];
                float reach = a.WorldRadius + b.WorldRadius;
                if (a.transform.root == b.transform.root || (a.WorldCenter - b.WorldCenter).sqrMagnitude >= reach * reach)
                    continue;
                if (a.id > b.id)
                {
                    var t = a; a = b; b = t;
                }
                now[(a.id, b.id)] = (a, b, a.isTrigger || b.isTrigger);
            }

        var old = pairs;
        pairs = now;
        // Only Enter and Exit messages are sent here; Unity also sends OnTriggerStay and
        // OnCollisionStay on each physics step while a pair keeps touching.
        Report(old, now, "Exit");
        Report(now, old, "Enter");
    }

    // Sends the messages for pairs found in 'from' that are missing (or changed kind) in 'other'.
    static void Report(Dictionary<(int, int), (Collider a, Collider b, bool trigger)> from,
        Dictionary<(int, int), (Collider a, Collider b, bool trigger)> other, string phase)
    {
        foreach (var (key, p) in from)
        {
            if (other.TryGetValue(key, out var q) && q.trigger == p.trigger)
                continue;
            // Trigger messages go out here even when neither side has a Rigidbody, whereas Unity
            // needs a Rigidbody or CharacterController on one side for trigger events.
            if (p.trigger)
            {
                Notify(p.a.gameObject, "OnTrigger" + phase, p.b);
                Notify(p.b.gameObject, "OnTrigger" + phase, p.a);
            }
            else if (p.a.attachedRigidbody != null || p.b.attachedRigidbody != null)
            {
                SendCollision(p.a, p.b, "OnCollision" + phase);
                SendCollision(p.b, p.a, "OnCollision" + phase);
            }
        }
    }

    static void SendCollision(Collider self, Collider other, string message)
    {
        var info = new Collision { collider = other };
        Notify(self.gameObject, message, info);
        var rb = self.attachedRigidbody;
        if (rb != null && rb.gameObject != self.gameObject)
            Notify(rb.gameObject, message, info);
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy)
            Engine.SendToObject(go, message, arg, true);
    }

    static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction q) =>
        (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore);

    // Swept sphere against collider spheres; spheres overlapping at the start count only for 'all'.
    static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q, bool all)
    {
        var hits = new List<RaycastHit>();
        var d = direction.normalized;
        foreach (var c in ActiveColliders())
        {
            if (!Accepts(c, layerMask, q))
                continue;
            Vector3 center = c.WorldCenter, m = origin - center;
            float r = c.WorldRadius, reach = r + radius;
            float b = Vector3.Dot(m, d), k = m.sqrMagnitude - reach * reach;
            if (k <= 0)
            {
                if (all)
                    hits.Add(new RaycastHit { collider = c, distance = 0 });
                continue;
            }
            float disc = b * b - k;
            if (b > 0 || disc < 0)
                continue;
            float t = -b - (float)Math.Sqrt(disc);
            if (t <= maxDistance)
                hits.Add(new RaycastHit { collider = c, distance = t });
        }
        hits.Sort((x, y) => x.distance.CompareTo(y.distance));
        return hits;
    }

    public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
        int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
    {
        var hits = Cast(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction, false);
        hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
        return hits.Count > 0;
    }

    public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity,
        int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
    {
        return Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
    }
}
