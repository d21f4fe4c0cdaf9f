// Stand-in for the Unity engine: box colliders, a falling rigidbody, overlaps and ray casts, with no
// real physics.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        // A world box: centre and size grow with the object's scale.
        Vector3 Corner(float side) => transform.position + Vector3.Scale(center + size * (side / 2), transform.localScale);

        internal bool Overlaps(Collider other)
        {
            // Boxes never turn here; Unity's BoxCollider turns with its object's rotation.
            Vector3 min = Corner(-1), max = Corner(1), otherMin = other.Corner(-1), otherMax = other.Corner(1);
            for (var i = 0; i < 3; i++)
            {
                if (min[i] >= otherMax[i] || otherMin[i] >= max[i])
                {
                    return false;
                }
            }
            return true;
        }

        internal bool Touches(Vector3 point, float radius)
        {
            Vector3 min = Corner(-1), max = Corner(1);
            var closest = new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
            return (closest - point).sqrMagnitude <= radius * radius;
        }

        // Distance along the ray to where it enters the box.
        internal bool Hit(Ray ray, out float distance)
        {
            Vector3 min = Corner(-1), max = Corner(1);
            float near = 0, far = float.MaxValue;
            distance = 0;
            for (var i = 0; i < 3; i++)
            {
                if (MathF.Abs(ray.direction[i]) < 1e-6f)
                {
                    if (ray.origin[i] < min[i] || ray.origin[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                var a = (min[i] - ray.origin[i]) / ray.direction[i];
                var b = (max[i] - ray.origin[i]) / ray.direction[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            distance = near;
            return near <= far;
        }
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// The controller is an axis-aligned box here; Unity's CharacterController is a capsule set by
    /// radius and height.
    /// </summary>
    public class CharacterController : Collider
    {
        public Vector3 velocity;

        // Walks on the ground: the vertical part is dropped.
        public void SimpleMove(Vector3 speed)
        {
            // No gravity is added here, so height stays; Unity's SimpleMove also ignores the
            // vertical part but applies gravity itself.
            velocity = new Vector3(speed.x, 0, speed.z);
            transform.position += velocity * Time.deltaTime;
        }
    }

    public enum ForceMode
    {
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public Vector3 worldCenterOfMass => transform.position;

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // Position and mode are ignored: the force adds straight to velocity, as
            // VelocityChange does in Unity, with no spin from an off-centre point.
            velocity += force;
        }

        // A kinematic body holds still; any other falls under gravity.
        internal void Move()
        {
            if (isKinematic)
            {
                velocity = Vector3.zero;
                return;
            }
            velocity += Physics.gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "Ground", "Minion" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return SceneManager.Active<Collider>().Where(c => c.Touches(position, radius)).ToArray();
        }

        // The nearest box within maxDistance on a layer of the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
        {
            hitInfo = default;
            var nearest = float.MaxValue;
            foreach (var collider in SceneManager.Active<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Hit(ray, out var distance) && distance <= maxDistance && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                }
            }
            return nearest <= maxDistance;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => SceneManager.ActiveObjects().FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();

        // Top-down, one world unit a pixel, centred on the camera.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position + new Vector3(pos.x, 0, pos.y), Vector3.down);
        }
    }
}
