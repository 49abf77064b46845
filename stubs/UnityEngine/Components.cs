// Stand-in for the Unity engine's built-in components and assets: cameras (with real projection
// math), renderers, materials, meshes, colliders, audio and particles. Rendering, physics solving,
// audio output and particle simulation are not rebuilt: these classes keep the values they are
// given, and do the math that the scripts read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public bool useOcclusionCulling = true;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        float aspectValue = -1f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public float aspect
        {
            get { return aspectValue > 0f ? aspectValue : pixelRect.width / pixelRect.height; }
            set { aspectValue = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>Renders nothing: the renderer is not here.</summary>
        public void Render() { }

        /// <summary>Half the view's height and width at distance z in front of the camera.</summary>
        void HalfSize(float z, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hw, hh;
            HalfSize(c.z, out hw, out hh);
            return new Vector3((c.x / hw + 1f) * 0.5f, (c.y / hh + 1f) * 0.5f, c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hw, hh;
            HalfSize(v.z, out hw, out hh);
            Vector3 c = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
            return transform.position + transform.rotation * c;
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes of the camera's view (left, right, bottom, top, near, far), normals inward.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 eye = camera.transform.position;
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 bl = camera.ViewportToWorldPoint(new Vector3(0, 0, f)), br = camera.ViewportToWorldPoint(new Vector3(1, 0, f));
            Vector3 tl = camera.ViewportToWorldPoint(new Vector3(0, 1, f)), tr = camera.ViewportToWorldPoint(new Vector3(1, 1, f));
            Vector3 nbl = camera.ViewportToWorldPoint(new Vector3(0, 0, n)), ntr = camera.ViewportToWorldPoint(new Vector3(1, 1, n));
            Vector3 nbr = camera.ViewportToWorldPoint(new Vector3(1, 0, n)), ntl = camera.ViewportToWorldPoint(new Vector3(0, 1, n));
            Vector3 fwd = camera.transform.forward;
            return new[]
            {
                Through(nbl, ntl, tl, eye + fwd * f),
                Through(nbr, br, tr, eye + fwd * f),
                Through(nbl, bl, br, eye + fwd * f),
                Through(ntl, tr, tl, eye + fwd * f),
                new Plane(fwd, eye + fwd * n),
                new Plane(-fwd, eye + fwd * f),
            };
        }

        /// <summary>The plane through a, b and c, turned so that the inside point is on its normal side.</summary>
        static Plane Through(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            Plane p = new Plane(Vector3.Cross(b - a, c - a), a);
            if (p.GetDistanceToPoint(inside) < 0f) p = new Plane(-p.normal, a);
            return p;
        }

        /// <summary>False when the box lies wholly outside one of the planes.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 e = bounds.extents;
                float r = e.x * Mathf.Abs(p.normal.x) + e.y * Mathf.Abs(p.normal.y) + e.z * Mathf.Abs(p.normal.z);
                if (p.GetDistanceToPoint(bounds.center) + r < 0f) return false;
            }
            return true;
        }
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        /// <summary>
        /// This copy takes only the source's name and properties, so shader stays null, unlike
        /// Unity, whose copy constructor also keeps the source material's shader.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        T Get<T>(string key)
        {
            object v;
            return properties.TryGetValue(key, out v) ? (T)v : default(T);
        }

        public void SetTextureOffset(string n, Vector2 offset) { properties[n + "_ST.offset"] = offset; }
        public Vector2 GetTextureOffset(string n) { return Get<Vector2>(n + "_ST.offset"); }
        public void SetTexture(string n, Texture t) { properties[n] = t; }
        public Texture GetTexture(string n) { return Get<Texture>(n); }
        public void SetFloat(string n, float v) { properties[n] = v; }
        public float GetFloat(string n) { return Get<float>(n); }
        public void SetColor(string n, Color v) { properties[n] = v; }
        public Color GetColor(string n) { return Get<Color>(n); }
        public void SetVector(string n, Vector4 v) { properties[n] = v; }
        public Vector4 GetVector(string n) { return Get<Vector4>(n); }
        /// <summary>Whether the material has the property: one set on it, or the standard colour and texture.</summary>
        public bool HasProperty(string n) { return properties.ContainsKey(n) || n == "_Color" || n == "_MainTex"; }

        public void SetVector(int id, Vector4 v) { SetVector(Shader.NameOf(id), v); }
        public Vector4 GetVector(int id) { return GetVector(Shader.NameOf(id)); }
    }

    public class Mesh : Object
    {
        /// <summary>The mesh's local box; a unit cube unless set.</summary>
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();

        /// <summary>
        /// Here mesh and sharedMesh are one and the same Mesh, so a change made through either one
        /// reaches every user of it, unlike Unity, where reading mesh first gives the filter its
        /// own copy of the shared mesh.
        /// </summary>
        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material[] sharedMaterials = { new Material() };
        [NonSerialized] Material[] instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; instanced = null; }
        }

        /// <summary>The renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (instanced == null) instanced = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
                return instanced;
            }
            set { sharedMaterials = value; instanced = value; }
        }

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }

        /// <summary>The world box around the mesh (a unit cube where there is no MeshFilter).</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Bounds local = mf != null && mf.mesh != null ? mf.mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
                    max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        /// <summary>
        /// The index is ignored and the path replaces points outright, unlike Unity, where each
        /// index names its own path of the collider and points is only the first of them.
        /// </summary>
        public void SetPath(int index, Vector2[] path) { points = path; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class LayerMask
    {
        /// <summary>The project's layers: Unity's built-in ones, then the game's own from 8 on.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Fish", "Fish2D", "Packet" };

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
    }

    /// <summary>Ray casts against the sphere and box colliders of active objects; no physics is solved.</summary>
    public static class Physics
    {
        /// <summary>
        /// With a mask of -1, every layer is searched, Ignore Raycast included, unlike Unity, whose
        /// RaycastAll without a mask leaves out objects on the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Cast(ray, maxDistance, -1); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = Cast(ray, maxDistance, layerMask);
            hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (Hit(c, ray, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            // Hits come back sorted nearest first, so Raycast's first hit is the closest one;
            // Unity's RaycastAll gives its hits in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Hit(Collider c, Ray ray, out float distance)
        {
            distance = 0f;
            SphereCollider sphere = c as SphereCollider;
            if (sphere != null)
            {
                Vector3 center = c.transform.TransformPoint(sphere.center);
                Vector3 s = c.transform.lossyScale;
                float r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                Vector3 oc = ray.origin - center;
                float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
                if (disc < 0f) return false;
                // When the ray starts inside the sphere, -b - sqrt(disc) is negative and the
                // distance is clamped to 0, so the hit still counts, unlike Unity, where a raycast
                // does not detect a collider that contains its origin.
                distance = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
                return -b + Mathf.Sqrt(disc) >= 0f;
            }
            BoxCollider box = c as BoxCollider;
            if (box == null) return false;
            Vector3 o = c.transform.InverseTransformPoint(ray.origin) - box.center;
            Vector3 dir = c.transform.InverseTransformDirection(ray.direction);
            Vector3 ls = c.transform.lossyScale;
            dir = new Vector3(dir.x / ls.x, dir.y / ls.y, dir.z / ls.z);
            float tMin = float.MinValue, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float half = box.size[i] * 0.5f;
                if (Mathf.Abs(dir[i]) < 1e-8f)
                {
                    if (o[i] < -half || o[i] > half) return false;
                    continue;
                }
                float t1 = (-half - o[i]) / dir[i], t2 = (half - o[i]) / dir[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            // As with the sphere, a ray that starts inside the box has tMin below 0 and is taken
            // to hit at its origin, at distance 0, where Unity reports no hit for that collider.
            if (tMax < Mathf.Max(tMin, 0f)) return false;
            Vector3 local = o + dir * Mathf.Max(tMin, 0f) + box.center;
            distance = Vector3.Distance(ray.origin, c.transform.TransformPoint(local));
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts = new ContactPoint[0];
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    /// <summary>Holds its velocity; no physics is solved.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class AudioClip : Object
    {
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public int samples;
        public int channels = 1;
        public int frequency = 44100;
        [NonSerialized] float[] data;

        float[] Data { get { return data ?? (data = new float[samples * channels]); } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }

        /// <summary>Reads the samples from the offset on, wrapping around the clip's end.</summary>
        public bool GetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0, n = Data.Length; i < Math.Min(buffer.Length, n); i++) buffer[i] = data[((offsetSamples * channels + i) % n + n) % n];
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0, n = Data.Length; i < Math.Min(buffer.Length, n); i++) data[((offsetSamples * channels + i) % n + n) % n] = buffer[i];
            return true;
        }
    }

    /// <summary>The default microphone: as frames pass it writes into its clip, at the asked rate,
    /// the sound the host gives it (silence where none), and stops when the clip is full unless looping.</summary>
    public static class Microphone
    {
        /// <summary>Host side: the sound at the microphone, a sample for each time in seconds since recording began.</summary>
        public static Func<float, float> input;
        static AudioClip clip;
        static float startTime;
        static int written;
        static bool looping, recording;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            startTime = Time.time;
            written = 0;
            looping = loop;
            recording = true;
            return clip;
        }

        public static void End(string deviceName) { recording = false; }

        public static bool IsRecording(string deviceName) { return recording; }

        public static int GetPosition(string deviceName) { return recording ? written % clip.samples : 0; }

        /// <summary>Each frame: the samples of the time passed since the last one.</summary>
        internal static void Record()
        {
            if (!recording) return;
            int to = (int)((Time.time - startTime) * clip.frequency);
            if (!looping) to = Math.Min(to, clip.samples);
            float[] samples = new float[to - written];
            for (int i = 0; i < samples.Length; i++) samples[i] = input == null ? 0f : input((float)(written + i) / clip.frequency);
            clip.SetData(samples, written);
            written = to;
            recording = looping || written < clip.samples;
        }

        internal static void Reset() { recording = false; input = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] bool playing;

        /// <summary>True from Play or PlayOneShot until Stop or Pause: sound output is not here.</summary>
        public bool isPlaying { get { return playing; } }

        public void Play() { playing = clip != null; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { playing = c != null; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startLifetime = 5f;
        [NonSerialized] bool playing;
        [NonSerialized] int count;

        public bool isPlaying { get { return playing; } }

        /// <summary>The particles emitted since the last Clear (simulation is not here).</summary>
        public int particleCount { get { return count; } }

        public void Emit(int n) { count += n; }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { count = 0; }
    }

    /// <summary>Gizmos are not drawn: the color is kept and the drawing calls do nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>Draws nothing: the renderer is not here.</summary>
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    /// <summary>Draws nothing: the renderer is not here.</summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>A state machine animation: it keeps its controller and the triggers set; animating is not here.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [System.NonSerialized] public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        /// <summary>Makes this the mixer's snapshot (mixing is not here, so at once).</summary>
        public void TransitionTo(float timeToReach) { audioMixer.currentSnapshot = this; }
    }

    /// <summary>A mixer with its groups (by path, "Master/Music"), snapshots and exposed parameters.</summary>
    public class AudioMixer : Object
    {
        readonly List<KeyValuePair<string, AudioMixerGroup>> groups = new List<KeyValuePair<string, AudioMixerGroup>>();
        readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public AudioMixer(string name, string[] groupPaths, string[] snapshotNames, string[] exposedParameters)
        {
            this.name = name;
            foreach (string g in groupPaths)
                groups.Add(new KeyValuePair<string, AudioMixerGroup>(g, new AudioMixerGroup { name = g.Split('/').Last(), audioMixer = this }));
            foreach (string s in snapshotNames) snapshots.Add(new AudioMixerSnapshot { name = s, audioMixer = this });
            foreach (string p in exposedParameters) parameters[p] = 0f;
            currentSnapshot = snapshots.FirstOrDefault();
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.Where(g => g.Key.Contains(subPath)).Select(g => g.Value).ToArray();
        }

        public AudioMixerSnapshot FindSnapshot(string n) { return snapshots.FirstOrDefault(s => s.name == n); }

        /// <summary>Sets an exposed parameter; false where the mixer exposes none of that name.</summary>
        public bool SetFloat(string n, float value)
        {
            if (!parameters.ContainsKey(n)) return false;
            parameters[n] = value;
            return true;
        }

        public bool GetFloat(string n, out float value) { return parameters.TryGetValue(n, out value); }
    }
}

namespace UnityEngine
{
    /// <summary>A legacy animation: it keeps which clip plays; animating is the renderer's, not here.</summary>
    public class AnimationState
    {
        public string name;
        public float length = 1f;
        public float speed = 1f;
        public float normalizedTime;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [System.NonSerialized] string playing;
        [System.NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// Any name gives a state, created on first asking, unlike Unity, where asking for a name
        /// that has no clip on the Animation gives null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        /// <summary>
        /// Nothing advances time here, so once Play has set a name, isPlaying stays true until
        /// Stop, whereas in Unity a clip that does not loop stops on its own at its end.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }

        public bool IsPlaying(string name) { return playing == name; }

        public bool Play() { playing = clip != null ? clip.name : null; return clip != null; }

        /// <summary>
        /// Any name is accepted and true is returned, unlike Unity, where Play returns false and
        /// plays nothing when the Animation has no clip of that name.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }

        public void Stop() { playing = null; }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>An animation clip, known by its name.</summary>
    public class AnimationClip : Object { }
}

namespace UnityEngine.UI
{
    /// <summary>A uGUI text; the game's screens are NGUI, this only holds its text.</summary>
    public class Text : Behaviour
    {
        public string text;
    }
}
