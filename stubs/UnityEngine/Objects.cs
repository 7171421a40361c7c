// Stand-in for Unity's object model: Object, GameObject, Component, MonoBehaviour and Transform, with the lifecycle that Engine drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object obj)
        {
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            go.SetActive(false);
            foreach (var t in go.transform.Subtree())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
            go.transform.SetParent(null);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.OfType<T>().Where(c => c && (c as Component).gameObject.activeInHierarchy).ToArray();
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            if (c is MonoBehaviour b)
            {
                if (Engine.building > 0)
                    Engine.pendingAwake.Add(b);
                else if (activeInHierarchy)
                    b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            var before = transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList();
            active = value;
            if (value)
            {
                foreach (var t in transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList())
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (!b.awoken && Engine.building == 0)
                            b.Wake();
                        else if (b.awoken && !b.live && t.gameObject.activeInHierarchy)
                            b.Enable();
                    }
            }
            else
            {
                foreach (var body in before.SelectMany(t => t.gameObject.components.OfType<Rigidbody2D>()))
                {
                    body.velocity = Vector2.zero;
                    body.angularVelocity = 0;
                }
                foreach (var t in before)
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().Where(b => b.live).ToList())
                    {
                        b.live = false;
                        b.StopAllCoroutines();
                        b.Call("OnDisable");
                    }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>()
        {
            return transform.Subtree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        internal void Wake()
        {
            awoken = true;
            Call("Awake");
            if (gameObject.activeInHierarchy && !live)
                Enable();
        }

        internal void Enable()
        {
            live = true;
            Call("OnEnable");
        }

        internal void Call(string method, params object[] args)
        {
            var m = Engine.FindMethod(GetType(), method);
            if (m != null && !destroyed)
                m.Invoke(this, args);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(time, () => Call(methodName), this, methodName);
        }

        public bool IsInvoking(string methodName) => Engine.timers.Any(t => t.owner == this && t.method == methodName);

        public void CancelInvoke()
        {
            Engine.timers.RemoveAll(t => t.owner == this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Resume(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(co => co.owner == this);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Divide(Quaternion.Euler(0, 0, -parent.rotation.angle) * (value - parent.position), parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Euler(0, 0, value.angle - parent.rotation.angle);
        }

        public void SetParent(Transform p)
        {
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Divide(scale, p.lossyScale);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation.angle += axis.z * angle;
        }

        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float due;
    }
}
