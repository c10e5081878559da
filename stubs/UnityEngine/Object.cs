// Stand-in for the Unity engine (not Unity): objects, components and transforms, with only the
// members that the scripts, the RPGTalk replacement and the host example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: each GameObject adds itself to EngineLoop.objects, and
    /// lookups by type or tag and activity are answered from that list and the transform tree.
    /// Unlike Unity, each GameObject is given a RectTransform rather than a plain Transform, and
    /// position is a stored value that a parent does not move.
    /// </summary>
    public class Object
    {
        string ownName;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : ownName; }
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else ownName = value; }
        }

        // The object leaves the screen at once and the scene at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is marked and queued. A component or asset passed here is left as
            // it is, whereas Unity destroys those too.
            if (!(obj is GameObject go)) return;
            go.destroyed = true;
            EngineLoop.toDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.Root().gameObject.kept = true;
        }

        // Components of active objects only.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            // A destroyed object reads as inactive at once, whereas in Unity it stays active until
            // the end of the frame.
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            EngineLoop.FillSerializedFields(component);
            components.Add(component);
            if (!EngineLoop.building && activeInHierarchy && component is MonoBehaviour mb) EngineLoop.Enable(mb);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasShown = activeInHierarchy;
            activeSelf = value;
            if (EngineLoop.building || wasShown == activeInHierarchy) return;
            ConsoleScreen.Shown(this, value);
            if (value)
            {
                foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) EngineLoop.Enable(mb);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject?.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return EngineLoop.StartRoutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = EngineLoop.FindMethod(GetType(), methodName);
            return StartCoroutine((System.Collections.IEnumerator)method.Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A name, or a path of names such as "VoteCard/Text"; inactive children too.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null) return null;
            }
            return found;
        }

        internal Transform Root()
        {
            return parentTransform == null ? this : parentTransform.Root();
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class Camera : MonoBehaviour
    {
        // The place the camera stands in: where the scene opens it, then where its last animation
        // ends ("courtyardToCouncil" ends in "Council").
        public string place;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }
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

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
