// Stand-in for the Unity engine: objects, components and behaviours, written from what src/ calls.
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

        internal virtual bool alive => true;

        // A destroyed object tests false, as "if(player)" needs.
        public static implicit operator bool(Object o)
        {
            return o != null && o.alive;
        }

        // Copies the GameObject with its components; a field that pointed at the original's own
        // GameObject, Transform or components points at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)original.MemberwiseClone();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            copy.components = original.components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
            foreach (Component c in copy.components)
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out object m))
                        {
                            f.SetValue(c, m);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.objects.Add(copy);
            return copy;
        }

        // Takes effect at the end of the frame, or after t seconds of game time; src destroys only
        // GameObjects.
        public static void Destroy(GameObject obj, float t = 0)
        {
            Engine.Later(t, obj, () =>
            {
                obj.destroyed = true;
                Engine.objects.Remove(obj);
            });
        }

        // The components of type T on active objects of the running scene.
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool destroyed;

        // A prefab template stays out of the running scene; only its copies join it.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        internal override bool alive => !destroyed;

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && !destroyed;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool alive => gameObject.alive;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        // Coroutines started before the latest StopAllCoroutines no longer resume.
        int stops;

        // Calls the method, private ones too, after that much game time unless the object is gone.
        public void Invoke(string methodName, float time)
        {
            Engine.Later(time, this, () => Engine.Call(this, methodName));
        }

        // Runs at once up to the first yield, then resumes after each WaitForSeconds.
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine, stops);
        }

        // Ends every coroutine this behaviour runs; its invokes go on.
        public void StopAllCoroutines()
        {
            stops++;
        }

        void Resume(IEnumerator routine, int run)
        {
            if (run == stops && routine.MoveNext())
            {
                Engine.Later((routine.Current as WaitForSeconds)?.seconds ?? 0, this, () => Resume(routine, run));
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target)
        {
            rotation = Quaternion.FromToRotation(Vector3.forward, target.position - position);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return position + rotation * new Vector3(x, y, z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
