// Stand-in for Unity's asset types (Unity engine is not available here): TextAsset (text), Sprite, Texture,
// Texture2D, AudioClip (a length, silent), Material (stores shader properties), Mesh, Shader,
// AnimationClip: blank placeholders that carry a name and the values set on them.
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
        /// <summary>
        /// Empty here; Unity's Apply uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; } = new Rect(0, 0, 64, 64);
        public Vector2 pivot { get; internal set; } = new Vector2(32, 32);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        /// <summary>
        /// pixelsPerUnit is ignored here; Unity uses it to scale the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds (placeholders: 1 s unless set).</summary>
        public float length { get; set; } = 1f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 1f };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null here, unlike Unity, which returns null for an unknown shader name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader { get; set; }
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
        public void SetColor(string prop, Color c) => m_Props[prop] = c;
        public void SetFloat(string prop, float f) => m_Props[prop] = f;
        public float GetFloat(string prop) => m_Props.TryGetValue(prop, out var v) && v is float f ? f : 0f;
        public void SetInt(string prop, int i) => m_Props[prop] = (float)i;
        public int GetInt(string prop) => (int)GetFloat(prop);
    }

    public class Mesh : Object
    {
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// A settable 1 s placeholder; Unity's length is read-only and taken from the clip's data.
        /// </summary>
        public float length { get; set; } = 1f;
    }
}
