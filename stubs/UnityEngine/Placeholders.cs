// Stand-in for the Unity engine's sprites, renderers, audio and resources (UnityEngine), written for
// this project's scripts; it is not Unity. Nothing is drawn; a played sound prints one line.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Material
    {
        internal MeshRenderer owner;
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        Material own;
        /// <summary> Each renderer has its own material, a copy included. </summary>
        public Material material => own != null && own.owner == this ? own : own = new Material { owner = this, color = own?.color ?? Color.white };
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary> The speaker's stand-in: prints the clip's name. </summary>
        public void Play() => Console.WriteLine($"♪ {clip.name}");
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.resources.TryGetValue(path, out Object o) ? o as T : null;
    }
}
