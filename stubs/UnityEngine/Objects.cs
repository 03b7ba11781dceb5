// A plain stand-in for the Unity engine: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies a GameObject with its children and components under parent, as the engine does.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied here, and its components are shallow copies whose
            // references still point at the original's objects, whereas Unity also instantiates
            // components and points references inside the copied hierarchy at the copies.
            return (T)(Object)Copy((GameObject)(Object)original, parent, "(Clone)");
        }

        static GameObject Copy(GameObject original, Transform parent, string suffix)
        {
            GameObject copy = new GameObject(original.name + suffix);
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform, "");
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Scene scene = SceneManager.GetActiveScene();
        internal bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable and OnDisable to the object's
            // scripts.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Finds an active object of the loaded scene by name.
        public static GameObject Find(string name)
        {
            // Only an exact name matches here, whereas Unity's Find also takes a path with '/'.
            return SceneManager.GetActiveScene().objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the routine to its first yield now, and on from there once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // Each yield waits one frame here, whatever value it yields, and nothing is returned,
            // whereas Unity honours yield instructions such as WaitForSeconds and returns a
            // Coroutine.
            if (Engine.Step(routine))
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Quaternion rotationInParent = Quaternion.identity;

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // A zero quaternion is refused with a log line and the rotation kept; others are normalized,
        // as the engine does.
        public Quaternion localRotation
        {
            get => rotationInParent;
            set
            {
                float length = (float)System.Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
                if (length == 0)
                {
                    Debug.Log("localRotation assign attempt for '" + name + "' is not valid. Input rotation is " + value + ".");
                    return;
                }
                rotationInParent = new Quaternion(value.x / length, value.y / length, value.z / length, value.w / length);
            }
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        internal Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Keeps the local position, rotation and scale.
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world pose instead and adjusts the local
            // values.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    // A box of its object's world scale at its world position.
    public class Collider : Component
    {
        internal bool Hit(Ray ray, out float distance)
        {
            // An axis-aligned box here, ignoring rotation, unlike Unity's colliders, which turn
            // with their object.
            Vector3 centre = transform.position, size = transform.lossyScale;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float half = System.Math.Abs(size[i]) / 2, low = (centre[i] - half - ray.origin[i]) / ray.direction[i], high = (centre[i] + half - ray.origin[i]) / ray.direction[i];
                if (float.IsNaN(low) || float.IsNaN(high))
                {
                    low = float.NegativeInfinity;
                    high = float.PositiveInfinity;
                }
                near = System.Math.Max(near, System.Math.Min(low, high));
                far = System.Math.Min(far, System.Math.Max(low, high));
            }
            distance = near;
            return near <= far && far >= 0;
        }
    }

    public class Camera : Component
    {
        const float screenWidth = 800, screenHeight = 600, pixelsPerUnit = 100;

        /// <summary>
        /// Takes the first active camera and ignores the MainCamera tag that Unity uses.
        /// </summary>
        public static Camera main => SceneManager.GetActiveScene().objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 offset = new Vector3((point.x - screenWidth / 2) / pixelsPerUnit, (point.y - screenHeight / 2) / pixelsPerUnit, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * new Vector3(0, 0, 1));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
