// Stand-in for Unity's engine (UnityEngine): the objects, components and physics values that the
// game's scripts use, with no physics, rendering or rotation maths. Host.cs runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Copy(original, parent, original.name + "(Clone)");
        }

        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Instantiate(original, parent);
            copy.transform.position = position;
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, string name)
        {
            GameObject copy = new GameObject(name) { tag = original.tag, active = original.active };
            copy.transform.Set(parent, original.transform);
            foreach (Component component in original.components.Skip(1))
            {
                copy.Attach(component.Clone());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, child.gameObject.name);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        internal bool live => active && (transform.parent == null || transform.parent.gameObject.live);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
            }
            return component;
        }

        public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.name == name && g.live);

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            // No parent rotation or scale is applied here, unlike Unity, where both change the
            // world position.
            get => (parent == null ? Vector3.zero : parent.position) + localPosition;
            set => localPosition = value - (parent == null ? Vector3.zero : parent.position);
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Set(newParent, this);
            position = world;
        }

        internal void Set(Transform newParent, Transform like)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            localPosition = like.localPosition;
            localScale = like.localScale;
            eulerAngles = like.eulerAngles;
        }

        /// <summary>
        /// Here the angles are only summed and can leave 0 to 360. Unity composes rotations and
        /// reads eulerAngles back within 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => eulerAngles += eulers;
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>
        /// Mass is ignored and the change lands at once: Force adds force times 0.02 and Impulse
        /// adds it whole. This matches one Unity physics step only for mass 1 and the default 0.02
        /// s fixed step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Force ? force * 0.02f : force;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component Clone()
        {
            MeshRenderer copy = (MeshRenderer)base.Clone();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Camera : Component
    {
        public static Camera main => Host.scene.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();
    }

    public class AudioSource : Component
    {
        private int playedFrame = -1;

        // A blank clip plays until the end of the next frame.
        public bool isPlaying => playedFrame >= 0 && Host.frames <= playedFrame + 1;

        public void Play() => playedFrame = Host.frames;
    }

    public class Sprite : Object
    {
    }

    public class Collision
    {
        public Transform transform;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
    }

    public enum Space { World }

    public enum ForceMode { Force, Impulse }
}
