// Stand-in for Unity (UnityEngine physics, camera, rendering and audio): a device that records
// what it is told and draws nothing. A MeshCollider is a box (center, size) that moves, turns and
// scales with its transform; the camera casts straight down: screen (x, y) is world (x, z).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;

        /// <summary>Unity's built-in layers; the host adds the project's own with StandIn.AddLayer.</summary>
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        internal static void ResetLayers()
        {
            layers.Clear();
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            for (int i = 0; i < builtIn.Length; i++)
                if (builtIn[i] != null) layers[builtIn[i]] = i;
        }

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Where the ray enters the box, in world distance along it, or null.</summary>
        internal float? Cast(Ray ray)
        {
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 step = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { step.x, step.y, step.z };
            float[] min = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] max = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return null;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : null;
        }
    }

    public class MeshCollider : Collider { }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active scene object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider collider in StandIn.Scene().Where(g => (layerMask & 1 << g.layer) != 0)
                         .SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled))
            {
                float? distance = collider.Cast(ray);
                if (distance is float d && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, collider = collider };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera, or null.</summary>
        public static Camera main => StandIn.Scene().Where(g => g.tag == "MainCamera")
            .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.enabled);

        /// <summary>A plain top-down projection: the ray falls straight down onto world (x, z).</summary>
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.down);
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    /// <summary>Plays nothing: it records each clip it is told to play, from where and after what delay.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;

        public readonly List<(AudioClip clip, float time, float delay)> played = new List<(AudioClip, float, float)>();

        public bool isPlaying { get; private set; }

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            played.Add((clip, time, delay));
            isPlaying = true;
        }
    }
}
