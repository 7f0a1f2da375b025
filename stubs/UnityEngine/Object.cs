// Stand-in for the Unity engine, not Unity: objects, game objects and components, as plainly as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Как в Unity: уничтоженный объект равен null и даёт false
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : (object)a == b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        static bool IsNull(Object obj)
        {
            return (object)obj == null || obj.destroyed;
        }

        public override bool Equals(object other)
        {
            return (object)this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Component component = original as Component;
            GameObject source = component == null ? original as GameObject : component.gameObject;
            GameObject copy = Clone(source, null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            if (component == null) return copy as T;
            return copy.components[source.components.IndexOf(component)] as T;
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            copy.transform.SetParent(parent);
            // Only local position and scale are copied here, so a child's rotation is lost, while
            // Unity copies rotation too.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                // A memberwise copy leaves every reference field pointing at the originals, while
                // Unity remaps references inside the cloned hierarchy to the copies.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Behaviour behaviour)
                {
                    behaviour.awake = behaviour.live = behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, while Unity defers it to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.Remove();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        /// <summary>
        /// Only a GameObject is accepted here and a component throws InvalidCastException, while
        /// Unity also takes a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in Engine.objects)
            {
                if (!gameObject.activeInHierarchy) continue;
                foreach (Component component in gameObject.components)
                {
                    if (component is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        public bool activeSelf { get; internal set; } = true;
        internal List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Wake(this);
            else Engine.Sleep(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T t) return t;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName)
        {
            if (!Engine.Send(this, methodName, null))
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Names are compared whole here, with no path through '/' as Unity allows.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy) return gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag no object has gives null here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                if (gameObject.tag == tag && gameObject.activeInHierarchy) return gameObject;
            }
            return null;
        }

        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            transform.SetParent(null);
            foreach (Component component in components) component.destroyed = true;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in gameObject.components)
            {
                if (component is T t) found.Add(t);
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf) found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awake, live, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            // Matching routines are removed whichever behaviour started them, while Unity stops
            // only this behaviour's coroutines.
            Engine.coroutines.RemoveAll(c => c.routine == routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, time = Time.time + time });
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        // Позиция в мире: своя позиция относительно родителя плюс позиция родителя
        public Vector3 position
        {
            // World position here ignores the parent's rotation and scale, which Unity applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Как в Unity: без Space.World сдвиг идёт по своим осям, повёрнутым на угол z
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                float angle = eulerAngles.z * (float)System.Math.PI / 180f;
                float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
                translation = new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
            }
            position += translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Only direct children are matched by whole name here, while Unity also accepts a path.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in children)
            {
                if (child.gameObject.name == childName) return child;
            }
            return null;
        }
    }
}
