// Stand-in for the Unity engine: renderers, materials, textures, cameras, canvas, animation and audio (values only).
using System.Collections.Generic;

namespace UnityEngine;

public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

public class Material : Object
{
    public Color color = Color.white;

    public Material(string name) { this.name = name; }

    public Material(Material source)
    {
        name = source.name;
        color = source.color;
    }
}

public class Renderer : Component
{
    Material[] shared = new Material[1];
    List<Material> owned = new();

    public Material sharedMaterial
    {
        get { return shared.Length > 0 ? shared[0] : null; }
        set { shared = new[] { value }; }
    }

    public Material[] sharedMaterials
    {
        get { return (Material[])shared.Clone(); }
        set { shared = (Material[])value.Clone(); }
    }

    // The first read gives this renderer its own copies of the shared materials.
    public Material material
    {
        get { return materials.Length > 0 ? shared[0] : null; }
        set
        {
            sharedMaterial = value;
            owned.Add(value);
        }
    }

    public Material[] materials
    {
        get
        {
            for (int i = 0; i < shared.Length; i++)
                if (shared[i] != null && !owned.Exists(m => ReferenceEquals(m, shared[i])))
                    owned.Add(shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" });
            return (Material[])shared.Clone();
        }
        set
        {
            sharedMaterials = value;
            owned.AddRange(value);
        }
    }

    /// <summary>
    /// Bounds here are centred on the position and sized by the lossy scale, not computed from a
    /// mesh as in Unity.
    /// </summary>
    public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
}

public class MeshRenderer : Renderer { }

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public class Texture2D : Texture
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Copies no pixels; textures in this stub hold no pixel data.
    /// </summary>
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void Apply() { }
}

public class RenderTexture : Texture
{
    public static RenderTexture active;

    public RenderTexture(int width, int height, int depth)
    {
        this.width = width;
        this.height = height;
    }
}

public class Sprite : Object { }

public class Camera : Behaviour
{
    public RenderTexture targetTexture;
    public DepthTextureMode depthTextureMode;
    public bool orthographic;
    public float orthographicSize = 5;

    // The first active, enabled camera on an object tagged "MainCamera".
    public static Camera main
    {
        get
        {
            foreach (var go in Engine.objects)
                if (go.tag == "MainCamera" && go.activeInHierarchy)
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                        return cam;
                }
            return null;
        }
    }

    /// <summary>
    /// Draws nothing, so a target texture is never written.
    /// </summary>
    public void Render() { }
}

public class Canvas : Behaviour
{
    public Camera worldCamera;
}

public class AnimationClip : Object
{
    public float length = 1;
}

[System.Serializable]
public class AnimationState
{
    public string name;
    public AnimationClip clip;
    public float speed = 1;
    public float length => clip != null ? clip.length : 0;
}

// Legacy animation: a clip plays for its length (scaled by its speed), then the next queued one starts.
public class Animation : Behaviour
{
    public AnimationClip clip;
    List<AnimationState> states = new();
    List<string> queue = new();
    AnimationState current;
    float startTime;

    public AnimationState this[string name] => states.Find(s => s.name == name);

    public void AddClip(AnimationClip clip, string newName)
    {
        var state = this[newName];
        if (state == null)
            states.Add(state = new AnimationState { name = newName });
        state.clip = clip;
    }

    public bool Play(string animation)
    {
        var state = this[animation];
        if (state == null)
            return false;
        current = state;
        startTime = Time.time;
        queue.Clear();
        return true;
    }

    /// <summary>
    /// Starts the clip at once with no blending, and fadeLength is ignored.
    /// </summary>
    public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

    public void CrossFadeQueued(string animation, float fadeLength = 0.3f)
    {
        if (isPlaying)
            queue.Add(animation);
        else
            Play(animation);
    }

    public bool isPlaying
    {
        get
        {
            Advance();
            return current != null;
        }
    }

    public bool IsPlaying(string name) => isPlaying && current.name == name;

    void Advance()
    {
        while (current != null && current.speed != 0)
        {
            float end = startTime + current.length / System.Math.Abs(current.speed);
            if (Time.time < end)
                return;
            current = null;
            while (current == null && queue.Count > 0)
            {
                current = this[queue[0]];
                queue.RemoveAt(0);
            }
            startTime = end;
        }
    }
}

// Records what it was sent.
public class Animator : Behaviour
{
    public Dictionary<string, object> parameters = new();
    public List<string> triggers = new();

    public void SetFloat(string name, float value) { parameters[name] = value; }
    public void SetBool(string name, bool value) { parameters[name] = value; }
    public void SetInteger(string name, int value) { parameters[name] = value; }
    public void SetTrigger(string name) { triggers.Add(name); }
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Once set, isPlaying never turns false again here, whereas Unity's AudioSource stops at the
    /// end of its clip.
    /// </summary>
    public void Play() { isPlaying = true; }
}

public class AudioListener : Behaviour { }
