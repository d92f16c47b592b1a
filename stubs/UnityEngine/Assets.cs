// Stand-in for Unity's asset types (Unity engine is not available here): TextAsset (text), Sprite, Texture,
// Texture2D, AudioClip (a length, silent), Material (stores shader properties), Mesh, Shader, Font,
// RuntimeAnimatorController, AnimationClip: blank placeholders that carry a name and the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
    }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; } = new Rect(0, 0, 64, 64);
        public Vector2 pivot { get; internal set; } = new Vector2(32, 32);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));
        public float pixelsPerUnit => 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds (placeholders: 1 s unless set).</summary>
        public float length { get; set; } = 1f;
        public int samples => (int)(length * frequency);
        public int frequency => 44100;
        public int channels => 2;
        public bool LoadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 1f };
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            if (source is null) return;
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string prop, Color c) => m_Props[prop] = c;
        public Color GetColor(string prop) => m_Props.TryGetValue(prop, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string prop, float f) => m_Props[prop] = f;
        public float GetFloat(string prop) => m_Props.TryGetValue(prop, out var v) && v is float f ? f : 0f;
        public void SetInt(string prop, int i) => m_Props[prop] = (float)i;
        public int GetInt(string prop) => (int)GetFloat(prop);
        public void SetVector(string prop, Vector4 v) => m_Props[prop] = v;
        public Vector4 GetVector(string prop) => m_Props.TryGetValue(prop, out var v) && v is Vector4 x ? x : Vector4.zero;
        public void SetTexture(string prop, Texture t) => m_Props[prop] = t;
        public Texture GetTexture(string prop) => m_Props.TryGetValue(prop, out var v) ? v as Texture : null;
        public bool HasProperty(string prop) => true;
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices?.Length ?? 0;
        public Bounds bounds { get; set; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class Font : Object { }
    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public bool isLooping { get; set; }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    [Serializable]
    public class AnimationCurve
    {
        public AnimationCurve() { }
        public float Evaluate(float time) => time;
        public static AnimationCurve Linear(float ts, float vs, float te, float ve) => new AnimationCurve();
        public static AnimationCurve EaseInOut(float ts, float vs, float te, float ve) => new AnimationCurve();
    }

    [Serializable]
    public class Gradient
    {
        public Color Evaluate(float time) => Color.white;
    }
}
