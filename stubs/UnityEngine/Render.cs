// Stand-in for UnityEngine's rendering and animation types (Sprite, Texture, Material, Mesh,
// renderers, Light, ParticleSystem, Animator); Unity is not available here. They keep the state
// the scripts set and draw nothing.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        /// <summary>Sets the first positionCount points (or fewer when the array is shorter).</summary>
        public void SetPositions(Vector3[] points)
        {
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        bool looping = true;
        float length = 5f;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>The system's main settings, kept on the system; a new one loops and lasts five seconds, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool loop
            {
                get { return system.looping; }
                set { system.looping = value; }
            }

            public float duration
            {
                get { return system.length; }
                set { system.length = value; }
            }
        }
    }

    /// <summary>
    /// Keeps when the state last played started (parameters are read by nothing here). Each state is
    /// taken to last one second, so its normalized time grows by one per second of Time.time since it
    /// started playing (the default state starts when the Animator is made). A clip's end event, which
    /// the clip asset holds (the scene sets it with AddClipEvent), is sent to the object's scripts when
    /// that state has played to its end while the object is active.
    /// </summary>
    public class Animator : Behaviour
    {
        private float stateStartTime = Time.time;
        private float startNormalizedTime;
        private readonly System.Collections.Generic.Dictionary<int, string> endEvents = new System.Collections.Generic.Dictionary<int, string>();
        private string pendingEvent;

        public void AddClipEvent(string stateName, string function)
        {
            if (endEvents.Count == 0)
            {
                Engine.Updating += SendEndEvent;
            }
            endEvents[StringToHash(stateName)] = function;
        }

        void SendEndEvent()
        {
            if (!this)
            {
                Engine.Updating -= SendEndEvent;
            }
            else if (pendingEvent != null && GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f && gameObject.activeInHierarchy)
            {
                string function = pendingEvent;
                pendingEvent = null;
                Engine.Send(gameObject, function);
            }
        }

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name)
            {
                hash = unchecked(hash * 31 + c);
            }
            return hash;
        }

        public void SetInteger(string name, int value)
        {
        }

        public void SetInteger(int id, int value)
        {
        }

        public void SetTrigger(int id)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            stateStartTime = Time.time;
            startNormalizedTime = normalizedTime;
            endEvents.TryGetValue(stateNameHash, out pendingEvent);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(startNormalizedTime + Time.time - stateStartTime);
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
    }
}
