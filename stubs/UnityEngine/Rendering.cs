// Stands in for Unity's cameras, renderers, materials, particles, audio, animator and app services.
// Not Unity: nothing is drawn or heard; values are kept so the game's logic and the host can read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox, Trilight, Flat, Custom }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Accepts and stores any name and always returns true, while Unity returns false for a
        /// name that is not an exposed parameter; GetFloat here likewise fails for any name never
        /// set, instead of giving the exposed parameter's value.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 that code can overwrite, where Unity's Screen.width and
        /// Screen.height are read-only and report the real display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        [NonSerialized] public int renderCount;

        public static Camera main => Engine.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public void Render() => renderCount++;

        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Screen pixels and a depth in front of the camera to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z), w = h * Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeight(local.z), w = h * Screen.width / Screen.height;
            return new Vector3((local.x / w + 1) * 0.5f * Screen.width, (local.y / h + 1) * 0.5f * Screen.height, local.z);
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] bool ownCopy;

        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the source material's name, whereas Unity's instanced material
                // gets " (Instance)" appended to its name.
                if (!ownCopy && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
                ownCopy = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownCopy = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientLight;
        public static Color ambientSkyColor;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] public int playCount;
        public void Play() => playCount++;
    }

    public class ParticleSystem : Component
    {
        public float startLifetimeMultiplier = 1;
        public MinMaxCurve orbitalX;
        public float yMultiplier;
        [NonSerialized] public bool isPlaying;

        public void Play() => isPlaying = true;
        public MainModule main => new MainModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float value) => new MinMaxCurve { constant = value };
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float startLifetimeMultiplier { get => ps.startLifetimeMultiplier; set => ps.startLifetimeMultiplier = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve orbitalX { get => ps.orbitalX; set => ps.orbitalX = value; }
            public float yMultiplier { get => ps.yMultiplier; set => ps.yMultiplier = value; }
        }
    }

    /// <summary>
    /// Placeholder for an animator controller asset: states joined by transitions taken after some seconds
    /// of animation time, optionally only while a bool parameter is true, optionally calling an animation event.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly string entry;
        internal readonly List<(string from, string to, float after, string parameter, string evt)> transitions =
            new List<(string, string, float, string, string)>();

        public RuntimeAnimatorController(string entryState) { entry = entryState; }

        public RuntimeAnimatorController Add(string from, string to, float after, string parameter = null, string animationEvent = null)
        {
            transitions.Add((from, to, after, parameter, animationEvent));
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] string state;
        [NonSerialized] float timeInState;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string currentState => state ?? runtimeAnimatorController?.entry;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        /// <summary>
        /// Switches state at once, so GetCurrentAnimatorStateInfo reports the new state straight
        /// away, while in Unity the change takes effect on the animator's next update.
        /// </summary>
        public void Play(string stateName) { state = stateName; timeInState = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState);

        internal void Tick(float animationTime)
        {
            if (runtimeAnimatorController == null) return;
            state = currentState;
            timeInState += animationTime;
            foreach (var t in runtimeAnimatorController.transitions)
            {
                if (t.from != state || timeInState < t.after || (t.parameter != null && !GetBool(t.parameter))) continue;
                Play(t.to);
                if (t.evt != null) SendMessage(t.evt);
                return;
            }
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("[Application] would open " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[Handheld] vibrate");
    }
}
