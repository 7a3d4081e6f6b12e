// Stand-in for Unity's assets and simple components: Resources/TextAsset (files next to the
// program), Sprite, Material, Shader ids, AudioClip/AudioSource/AudioListener (silent), Animator,
// Camera, Canvas, SpriteRenderer and CanvasGroup. Nothing is rendered; they only hold their values.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>A TextAsset for &lt;program folder&gt;/Resources/&lt;path&gt;.&lt;any extension&gt;, or null.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(file) == stem)
                    return new TextAsset(File.ReadAllText(file)) { name = stem };
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// channels and stream are ignored; length is samples over frequency as in Unity, e.g.
        /// 44100 samples at 22050 Hz give 2 seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
    }

    /// <summary>Silent: isPlaying stays true for the clip's length of game time after Play.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] float startedAt;
        [NonSerialized] bool playing;

        public AudioClip clip { get; set; }

        public void Play()
        {
            startedAt = Time.time;
            playing = true;
        }

        public bool isPlaying => playing && clip != null && Time.time - startedAt < clip.length;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public float speed { get; set; } = 1f;
        /// <summary>
        /// Values are only stored: nothing reads them back, so no state or transition follows as it
        /// would in Unity's Animator.
        /// </summary>
        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>The first enabled camera, in creation order, on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in StubRuntime.AllObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }
    }

    /// <summary>Marks a UI root; holds nothing.</summary>
    public class Canvas : Behaviour { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}
