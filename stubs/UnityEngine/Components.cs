// Stand-in for the Unity engine: components that keep state only; the host moves bodies, sends contacts and plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        /// <summary>
        /// The mode is ignored and the force is added to velocity as is; Unity divides an impulse
        /// by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Each active object counts as an axis-aligned box of its lossyScale around its position,
        /// and its first enabled collider is returned; Unity tests the colliders' actual shapes.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (GameObject obj in Engine.Objects)
            {
                Vector3 centre = obj.transform.position;
                Vector3 size = obj.transform.lossyScale;
                if (!obj.activeInHierarchy || Mathf.Abs(point.x - centre.x) > Mathf.Abs(size.x) / 2f || Mathf.Abs(point.y - centre.y) > Mathf.Abs(size.y) / 2f)
                    continue;
                foreach (Component component in obj.components)
                {
                    if (component is Collider2D collider && collider.enabled)
                        return collider;
                }
            }
            return null;
        }
    }

    public class Material
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal Material Copy()
        {
            Material copy = new Material();
            foreach (KeyValuePair<string, object> pair in values)
                copy.values[pair.Key] = pair.Value;
            return copy;
        }

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object value) ? (float)value : 0f;
        public void SetVector(string name, Vector3 value) => values[name] = value;
        public Vector3 GetVector(string name) => values.TryGetValue(name, out object value) ? (Vector3)value : new Vector3(0f, 0f, 0f);
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public int sortingOrder;
        public Material material { get; private set; } = new Material();

        internal override Component CopyTo(GameObject target)
        {
            SpriteRenderer copy = (SpriteRenderer)base.CopyTo(target);
            copy.material = material.Copy();
            return copy;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        internal override Component CopyTo(GameObject target)
        {
            Animator copy = (Animator)base.CopyTo(target);
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object value) ? (int)value : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0f;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        bool played;
        bool paused;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>
        /// This stays true after Play until Pause, even past the clip's length; in Unity it turns
        /// false when a non-looping clip ends.
        /// </summary>
        public bool isPlaying => played && !paused;

        public void Play()
        {
            played = true;
            paused = false;
        }

        public void Pause() => paused = true;
        public void UnPause() => paused = false;
    }

    public class ParticleSystem : Component
    {
        Color start_color = new Color(1f, 1f, 1f, 1f);

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get => system.start_color;
                set => system.start_color = value;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Sprite : Object
    {
    }
}
