// Stand-in for UnityEngine's rendering and animation types (Sprite, Texture, Material, Mesh,
// renderers, Light, ParticleSystem, Animator); Unity is not available here. They keep the state
// the scripts set and draw nothing.
using System;
using System.Collections.Generic;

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
        /// <summary>The size is not kept: nothing reads it.</summary>
        public Texture2D(int width, int height)
        {
        }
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
        private bool looping = true;
        private float length = 5f;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>The system's main settings, as a view onto the system (set them on a copy).</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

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
    /// Keeps the parameters and the state last played. Each state is taken to last one second,
    /// so its normalized time grows by one per second of Time.time since it started playing
    /// (the default state starts when the Animator is made).
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private int state;
        private float stateStart = Time.time;
        private float startTime;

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
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            parameters[id] = value;
        }

        public void SetTrigger(int id)
        {
            parameters[id] = true;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            state = stateNameHash;
            stateStart = Time.time;
            startTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, startTime + Time.time - stateStart);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int state;

        internal AnimatorStateInfo(int state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == state;
        }
    }
}
