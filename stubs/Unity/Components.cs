// Stand-in for the Unity engine (UnityEngine): built-in components and assets: Camera, plain 2D
// physics (Rigidbody2D, BoxCollider2D), renderers, textures and sprites (no pixels: nothing is
// drawn), ParticleSystem, AudioSource (silent) and Animator (clips are trigger -> timed events,
// added by the host with the stand-in-only AddClip).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Orthographic camera looking at its transform's x, y; the screen is Screen.width x height.
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;

        public static Camera main => Host.objects
            .Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => orthographicSize / (Screen.height / 2f);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            // z is always 0 here; Unity puts the point p.z units in front of the camera.
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, 0f);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, 0f);
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        internal void Move(float dt)
        {
            // Gravity here is a fixed 9.81 downward times gravityScale; Unity takes it from the
            // Physics2D.gravity setting.
            velocity += (new Vector2(0f, -9.81f * gravityScale) + force / mass) * dt;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }

        internal override void AfterClone() { velocity = force = Vector2.zero; }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        // The body this box moves with: on its object or a parent.
        internal Rigidbody2D Body()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
            return null;
        }

        internal bool Overlaps(BoxCollider2D o)
        {
            Vector2 a = (Vector2)transform.position + offset, b = (Vector2)o.transform.position + o.offset;
            // Unlike Unity, the transform's scale and rotation do not change the box.
            return Mathf.Abs(a.x - b.x) < (size.x + o.size.x) / 2f && Mathf.Abs(a.y - b.y) < (size.y + o.size.y) / 2f;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        /// <summary>
        /// Does nothing in this stub, while Unity copies pixels from the active render target into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// This stub ignores rect, pivot and pixelsPerUnit, which Unity uses to set the sprite's
        /// area, origin and size.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        internal override void AfterClone() { mat = mat?.Copy(); }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        /// <summary>
        /// Play and Stop do nothing here; Unity starts and stops emission.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    // Silent: isPlaying is true from Play to Stop.
    public class AudioSource : Behaviour
    {
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        List<(string trigger, AnimationEvent[] events)> clips = new List<(string, AnimationEvent[])>();
        List<(float due, string function)> pending = new List<(float, string)>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        // Stand-in only: after SetTrigger(trigger) (null: when enabled) each event's function is
        // sent to this object `time` seconds (scaled) later, while the object stays active.
        public void AddClip(string trigger, params AnimationEvent[] events) => clips.Add((trigger, events));

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => Play(c => c.trigger != null && StringToHash(c.trigger) == id);

        void Play(System.Func<(string trigger, AnimationEvent[] events), bool> which)
        {
            if (!live) return;
            foreach (var clip in clips.Where(which))
                foreach (var e in clip.events) pending.Add((Time.time + e.time, e.functionName));
        }

        internal override void EngineEnable() => Play(c => c.trigger == null);
        internal override void EngineDisable() => pending.Clear();

        internal override void AfterClone()
        {
            clips = new List<(string, AnimationEvent[])>(clips);
            pending = new List<(float, string)>();
        }

        internal void Fire()
        {
            var due = pending.Where(p => p.due <= Time.time).ToList();
            pending.RemoveAll(p => p.due <= Time.time);
            foreach (var p in due)
                if (live && !destroyed) gameObject.SendMessage(p.function);
        }
    }
}
