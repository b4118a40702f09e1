// Stand-in for Unity's small types: Time, Debug, attributes, yield instructions, Camera, textures, audio, Canvas.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame reads as exactly 1/60 of a second here, where Unity reports the measured
        /// time of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message?.ToString() ?? "Null";
            EngineLoop.Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void LogError(object message)
        {
            string line = message?.ToString() ?? "Null";
            EngineLoop.Errors.Add(line);
            EngineLoop.Logs.Add("Error: " + line);
            Console.WriteLine("Error: " + line);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.LogException(exception);
        }
    }

    public enum CursorLockMode
    {
        Confined
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class InspectorNameAttribute : Attribute
    {
        public InspectorNameAttribute(string displayName) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    // A coroutine waits while keepWaiting is true.
    public class YieldInstruction
    {
        protected internal virtual bool keepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float end;

        public WaitForSeconds(float seconds)
        {
            // The end time is fixed when the object is built. An instance made early, or yielded a
            // second time, therefore waits less or not at all, while Unity counts the seconds from
            // each yield.
            end = Time.time + seconds;
        }

        protected internal override bool keepWaiting => Time.time < end;
    }

    // An IEnumerator that yields until the predicate is true.
    public sealed class WaitUntil : IEnumerator
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public object Current => null;
        public bool MoveNext() => !predicate();
        void IEnumerator.Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal YieldInstruction wait;
        internal bool done;
        internal int lastFrame;

        internal Coroutine() { }

        protected internal override bool keepWaiting => !done;
    }

    // The engine gives each scene one camera, "Main Camera" at (0, 1, -10), looking along +z.
    public class Camera : Behaviour
    {
        public static Camera main { get; internal set; }
    }

    public static class RectTransformUtility
    {
        // Perspective projection with a 60 degree field of view onto a 1920x1080 screen (camera rotation ignored).
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            Vector3 camPos = cam != null ? cam.transform.position : Vector3.zero;
            Vector3 d = worldPoint - camPos;
            float z = Math.Abs(d.z) < 1e-4f ? 1e-4f : d.z;
            float f = 540 / (float)Math.Tan(Math.PI / 6);
            return new Vector2(960 + d.x / z * f, 540 + d.y / z * f);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "";
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are dropped and the sprite keeps only the texture's name, while a
            // Unity sprite holds its texture, rect and pivot.
            return new Sprite { name = texture?.name ?? "" };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Material source)
        {
            if (source is not null)
            {
                name = source.name;
                textures = new Dictionary<string, Texture>(source.textures);
            }
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;

        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// The getter hands back the stored instance unchanged. Unity copies a shared material on
        /// first access, so here edits through one renderer reach every renderer given the same
        /// Material.
        /// </summary>
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    // Nothing is drawn: alive while looping or until duration has passed since it was made or activated.
    public class ParticleSystem : Component
    {
        float duration = 1;
        bool loop;
        float startTime = Time.time;

        public struct MainModule
        {
            readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public float duration
            {
                get => ps.duration;
                set => ps.duration = value;
            }

            public bool loop
            {
                get => ps.loop;
                set => ps.loop = value;
            }
        }

        public MainModule main => new MainModule(this);

        public bool IsAlive(bool withChildren) => loop || Time.time - startTime < duration;

        internal override void OnCloned() => startTime = Time.time;

        internal override void OnActivated() => startTime = Time.time;
    }

    public class AudioClip : Object { }

    // Nothing is played.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;

        public void Play() { }

        public void Stop() { }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}
