// Stand-in for the Unity engine: box colliders, a character controller that stops on solid boxes and
// enters trigger boxes, and the sphere check. Rotation and scale of the boxes are not taken into account.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Boxes stand in for every collider: Move tries each axis of the motion against solid boxes,
    /// then enters newly touched triggers, and CheckSphere measures to each box's nearest point.
    /// </summary>
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Bounds(Vector3 position) => (position, position);

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        internal static IEnumerable<BoxCollider> Boxes() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>());
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds(Vector3 position) =>
            (transform.position + center - size / 2, transform.position + center + size / 2);
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        private readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();

        internal override (Vector3 min, Vector3 max) Bounds(Vector3 position)
        {
            var half = new Vector3(radius, height / 2, radius);
            return (position - half, position + half);
        }

        /// <summary>Moves axis by axis, leaving out a step that would go into a solid box, then enters the triggers it now touches.</summary>
        public void Move(Vector3 motion)
        {
            var solids = Boxes().Where(b => !b.isTrigger).Select(b => b.Bounds(b.transform.position)).ToList();
            var position = transform.position;
            foreach (var step in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, motion.y, 0), new Vector3(0, 0, motion.z) })
            {
                if (!solids.Any(s => Overlap(Bounds(position + step), s)))
                {
                    position += step;
                }
            }
            transform.position = position;
            var touching = Boxes().Where(b => b.isTrigger && Overlap(Bounds(position), b.Bounds(b.transform.position))).ToList();
            inside.IntersectWith(touching);
            foreach (var trigger in touching.Where(inside.Add).ToList())
            {
                foreach (var script in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    // Unity also sends OnTriggerEnter to the controller's own scripts and later
                    // OnTriggerExit; this stub calls it only on the trigger object's scripts.
                    Engine.Find(script.GetType(), "OnTriggerEnter", typeof(Collider))?.Invoke(script, new object[] { this });
                }
            }
        }
    }

    public static class Physics
    {
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Collider.Boxes().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0).Any(b =>
            {
                var (min, max) = b.Bounds(b.transform.position);
                var nearest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return (nearest - position).magnitude <= radius;
            });
    }
}
