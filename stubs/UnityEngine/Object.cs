// Stand-in for Unity's objects, components and transforms (not the engine): the members that src/ calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A new object in the loaded scene with the original's transform values, tag and shallow
        /// copies of its other components.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Unity names the copy after the original with "(Clone)" appended. This stub keeps the
            // original's name.
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Unity destroys the object at the end of the current frame. Here it is marked
            // destroyed and leaves the scene's list at once.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(c => c.destroyed = true);
                SceneManager.objects.Remove(gameObject);
            }
        }

        /// <summary>
        /// A destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, whereas Unity throws.
            return SceneManager.objects.Where(o => o.active && o.tag == tag).ToArray();
        }
    }

    /// <summary>
    /// There are no parents, so local and world values are the same.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 localScale = Vector3.one;
        public Vector3 lossyScale => localScale;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation.eulerAngles = value; }
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }
    }

    public class SerializeField : System.Attribute
    {
    }
}
