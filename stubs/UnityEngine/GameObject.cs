// Stand-in for UnityEngine.GameObject: components, activation, layer/tag, lookup and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool m_Active = true, inScene, keepOnLoad;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            inScene = !EngineHost.buildingAsset;
            EngineHost.Register(this);
            m_Transform = (Transform)AddComponent(typeof(Transform));
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        internal bool alive => inScene && !destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_Active == value || destroyed) return;
            bool before = alive;
            m_Active = value;
            if (before != alive) EngineHost.Propagate(this, !before);
        }

        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added here, while Unity also
            // adds the second and third types the attribute can name.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb && alive) EngineHost.Activate(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => Collect<T>(typeof(T), false, true, false).ToArray();
        public T GetComponentInChildren<T>() { var l = Collect<T>(typeof(T), true, false, true); return l.Count > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(typeof(T), true, includeInactive, false).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        List<T> Collect<T>(Type type, bool children, bool includeInactive, bool first)
        {
            var l = new List<T>();
            Walk(this, type, children, includeInactive, first, l);
            return l;
        }
        static void Walk<T>(GameObject g, Type type, bool children, bool includeInactive, bool first, List<T> l)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.comps)
            {
                if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                l.Add((T)(object)c);
                if (first) return;
            }
            if (!children) return;
            foreach (Transform ch in g.m_Transform.children)
            {
                Walk(ch.gameObject, type, true, includeInactive, first, l);
                if (first && l.Count > 0) return;
            }
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!(activeInHierarchy && EngineHost.Message(this, methodName, value)) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in EngineHost.Subtree(this)) if (g.activeInHierarchy) any |= EngineHost.Message(g, methodName, null);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null && activeInHierarchy; t = t.parent) any |= EngineHost.Message(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in EngineHost.SceneObjects())
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (rooted && g.transform.parent != null)) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Unity 4 shortcut properties.
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Light light => GetComponent<Light>();
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
