// Stand-in for the Unity components that only draw, animate or sound: they keep the state the code sets and reads.
// An Animation plays a clip for the clip's length (a blank clip lasts 1 second).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    [Serializable]
    public class AnimationState
    {
        internal Animation owner;
        internal double startTime = double.NegativeInfinity;
        internal bool playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get => playing; set => playing = value; }
        public float length => clip.length;
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time
        {
            get => playing ? (float)(Time.timeAsDouble - startTime) * speed : 0f;
            set => startTime = Time.timeAsDouble - value / (speed == 0 ? 1 : speed);
        }
        WrapMode Mode => wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
        internal bool IsPlaying => playing && (Mode == WrapMode.Loop || Mode == WrapMode.PingPong || Mode == WrapMode.ClampForever || speed == 0 || time < length);
        public static implicit operator bool(AnimationState s) => s != null;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip m_Clip;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public AnimationClip clip { get => m_Clip; set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying => states.Any(s => s.IsPlaying);
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { owner = this, clip = clip, name = newName, wrapMode = clip.wrapMode });
        }
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public int GetClipCount() => states.Count;

        public bool Play() => m_Clip != null && Play(m_Clip.name);
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in states) if (o != s && o.layer == s.layer) o.playing = false;
            s.playing = true;
            // Rewinds to zero even if this state is already playing; Unity leaves a playing clip
            // where it is.
            s.startTime = Time.timeAsDouble;
            return true;
        }
        /// <summary>
        /// No blending: this switches at once; Unity fades the clip in over fadeLength, 0.3 seconds
        /// by default.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Stop() { foreach (AnimationState s in states) s.playing = false; }
        /// <summary>
        /// Does nothing; Unity applies the current animation state to the object.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = { new Material() };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True for any enabled renderer on an active object; Unity's is true only when some camera
        /// sees it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material material { get => m_Materials.Length > 0 ? m_Materials[0] : null; set => m_Materials = new[] { value }; }
        /// <summary>
        /// Same object as material; Unity's material getter makes a per-renderer copy, and
        /// sharedMaterial doesn't.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
        /// <summary>
        /// A box built from position and lossy scale; Unity's wraps the mesh in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        Color startColor = Color.white, endColor = Color.white;
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public int cullingMask { get; set; } = -1;

        // Nothing is drawn: screen and world share one plain mapping.
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    // No colliders are hit: nothing has a physical shape here.
    public static class Physics
    {
        public static bool Raycast(Ray ray, float distance, int layerMask) => false;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public class ScriptableObject : Object { }
}
