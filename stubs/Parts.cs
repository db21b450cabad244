// Stand-in for the engine: physics, lights, cameras, renderers, the animator and audio, as far as
// the game calls them. Nothing is drawn or heard: the screen is text and a sound is a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal override string Show() => "collider " + (enabled ? "on" : "off");
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Rotation and localScale are ignored here, whereas Unity's bounds is the world-space box
        /// of the rotated, scaled collider.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    // A 1 x 2 x 1 box standing on its position; the ground is y = 0.
    public class CharacterController : Collider
    {
        public bool isGrounded;

        public override Bounds bounds => new Bounds(transform.position + Vector3.up, new Vector3(1f, 2f, 1f));

        /// <summary>
        /// Motion is never stopped by other colliders and nothing is returned, whereas Unity's Move
        /// slides along colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded)
            {
                p.y = 0f;
            }
            transform.position = p;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotationX = 16,
        FreezeRotationZ = 64
    }

    /// <summary>
    /// This body never moves or falls here, whereas a Unity Rigidbody uses gravity by default.
    /// </summary>
    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);

        // Nearest collider along the ray within maxDistance, leaving out one that holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Colliders().Where(c => !c.bounds.Contains(origin)))
            {
                float? d = c.bounds.Enter(origin, direction.normalized);
                if (d != null && d <= maxDistance && d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = d.Value };
                }
            }
            return hitInfo.collider != null;
        }

        private static IEnumerable<Collider> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled);

        private static bool Moves(Collider c) => c is CharacterController || c.GetComponent<Rigidbody>() != null;

        // Overlaps between a moving body and any other collider become trigger or collision messages.
        internal static void Step()
        {
            List<Collider> all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((Moves(all[i]) || Moves(all[j])) && all[i].bounds.Overlaps(all[j].bounds))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                if ((a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed)
                {
                    Send(a, b, "OnTriggerExit");
                }
            }
            foreach (var (a, b) in now)
            {
                bool entered = !contacts.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay");
                }
                else if (entered)
                {
                    // Only OnCollisionEnter is sent, whereas Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    Send(a, b, "OnCollisionEnter", other => new Collision { gameObject = other.gameObject });
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        // Both objects get the message, each about the other.
        private static void Send(Collider a, Collider b, string message, Func<Collider, object> about = null)
        {
            about ??= other => other;
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call(message, about(b)));
            b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call(message, about(a)));
        }
    }

    public class Light : Behaviour
    {
        public float range = 10f;

        internal override string Show() => "light " + (enabled ? "on" : "off");
    }

    // A perspective camera with a 60 degree field of view and a 16:9 aspect.
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;

        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = 2f * position.z * (float)Math.Tan(Math.PI / 6);
            var local = new Vector3((position.x - 0.5f) * height * 16f / 9f, (position.y - 0.5f) * height, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };

        internal override string Show() => "renderer " + (enabled ? "on" : "off") + " alpha " + materials[0].color.a.ToString(CultureInfo.InvariantCulture);
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;

        public bool IsName(string name) => this.name == name;
    }

    // The plainest state machine: each state is entered by its parameter; the first is where it
    // starts, and a parameter set false goes back there.
    public class Animator : Behaviour
    {
        private readonly List<(string name, string parameter)> states = new List<(string, string)>();
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private string state;
        internal float normalizedTime;

        public void AddState(string name, string parameter)
        {
            states.Add((name, parameter));
            state ??= name;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            // An unknown parameter is stored and otherwise ignored here, whereas Unity warns that
            // the parameter does not exist.
            string target = states.FirstOrDefault(s => s.parameter == name).name;
            if (target == null)
            {
                return;
            }
            if (value && state != target)
            {
                Enter(target);
            }
            else if (!value && state == target)
            {
                Enter(states[0].name);
            }
        }

        /// <summary>
        /// The trigger stays set here, whereas Unity resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, normalizedTime = normalizedTime };

        private void Enter(string target)
        {
            state = target;
            normalizedTime = 0f;
        }

        internal override string Show() => "animator " + state;
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    // Each sound that starts prints a line, the stand-in for the speakers.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private bool playing;
        private double oneShotEnd;

        public bool isPlaying => playing || Time.now < oneShotEnd;

        internal override string Show() => playing ? "playing " + clip.name : null;

        public void Play()
        {
            // The source stays playing until Stop, even past the clip's length, whereas Unity's
            // isPlaying turns false when a non-looping clip ends.
            playing = true;
            Console.WriteLine("♪ " + clip.name);
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShotEnd = Math.Max(oneShotEnd, Time.now + clip.length);
            Console.WriteLine("♪ " + clip.name);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;

        internal override string Show() => "alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
