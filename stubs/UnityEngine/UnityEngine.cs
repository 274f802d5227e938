// A plain stand-in for the Unity engine's API, not Unity: only what the game's scripts and host/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        static bool Alive(Object o) => !(o is null) && !o.Gone;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => this == o as Object;
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Clones the object, its components and its children under parent; a field of a cloned
        /// component that pointed into the original points at the clone's own part.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = original.Clone(map, parent);
            clone.name += "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object part))
                        {
                            f.SetValue(c, part);
                        }
                    }
                }
            }
            return clone;
        }

        /// <summary>
        /// Takes a GameObject and its children out of the scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject g = (GameObject)obj;
            foreach (Transform child in g.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            g.destroyed = true;
            g.transform.SetParent(null);
            GameObject.live.Remove(g);
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// The loaded scene's objects, in the order they were made; the host sends them messages.
        /// </summary>
        public static List<GameObject> live = new List<GameObject>();

        public string tag;
        public bool activeSelf = true;
        public Transform transform;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            live.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// A Transform, such as RectTransform, takes the place of the object's transform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            if (c is Transform t)
            {
                transform = t;
            }
            else
            {
                components.Add(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            g.transform.SetParent(parent);
            map[this] = g;
            map[transform] = g.transform;
            foreach (Component c in components)
            {
                Component copy = (Component)c.Copy();
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(map, g.transform);
            }
            return g;
        }
    }

    public class Component : Object
    {
        GameObject owner;

        /// <summary>
        /// Throws once the object is destroyed, as in Unity.
        /// </summary>
        public GameObject gameObject
        {
            get => Gone ? throw new InvalidOperationException("The " + GetType().Name + " has been destroyed.") : owner;
            set => owner = value;
        }

        internal override bool Gone => owner.destroyed;

        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// Moves the transform to that place among its parent's children, or last when past the end.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    /// <summary>
    /// Set by the host each frame.
    /// </summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>
        /// Returns min to max - 1.
        /// </summary>
        public static int Range(int min, int max)
        {
            return source.Next(min, max);
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host ends its run.
        /// </summary>
        public static bool quit;

        public static void Quit()
        {
            quit = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene that the host loads at the end of this frame, or null.
        /// </summary>
        public static string requested;

        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
        }
    }
}
