// Stand-in for the Unity engine: objects, components, the transform hierarchy and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original is Component component ? component.gameObject : (GameObject)(Object)original;
            var clones = new Dictionary<Object, Object>();
            var copy = Clone(root, clones);
            foreach (var clone in clones.Values.OfType<Component>())
            {
                // Fields that pointed into the original now point at the matching clone.
                for (var type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object target && clones.TryGetValue(target, out var replacement))
                        {
                            field.SetValue(clone, replacement);
                        }
                    }
                }
            }
            // Awake runs on every cloned component here, even on inactive objects, unlike Unity,
            // which waits until the object becomes active.
            foreach (var clone in clones.Values.OfType<Component>())
            {
                Engine.Awake(clone);
            }
            return (T)(original is Component ? clones[original] : copy);
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> clones)
        {
            // Every cloned child also gets (Clone) added to its name in this stub, unlike Unity,
            // which renames only the root of the copy.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private unserialized ones too, and shares
                // lists and arrays with the original, unlike Unity, which copies only serialized
                // fields and gives the clone its own collections.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.name = copy.name;
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                Clone(child.gameObject, clones).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, unlike Unity, which defers it to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                gameObject.transform.SetParent(null);
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            Engine.changed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public int layer;

        public bool activeSelf { get; internal set; } = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            Engine.objects.Add(this);
            Engine.changed = true;
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub, unlike Unity, which also calls OnEnable or OnDisable
        /// on the scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            Engine.changed = true;
            Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method on every script of this object, as animation events do.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToList())
            {
                Engine.Find(component.GetType(), methodName)?.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal bool hasStarted;
        internal Action update;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            resumeFrame = Engine.frame + 1;
            resumeTime = routine.Current is WaitForSeconds wait ? Time.exactTime + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// worldPositionStays keeps world position and rotation but leaves localScale as it was,
        /// unlike Unity, which also adjusts the scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        private Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                var scale = parent.lossyScale;
                var local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                float Divide(float a, float b) => b == 0 ? 0 : a / b;
                localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
        {
            this.localPosition = localPosition;
            this.localRotation = localRotation;
        }
    }
}
