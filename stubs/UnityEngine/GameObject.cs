// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (UnityEngine). Plain: components in a list, life cycle run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroy;   // set on roots by DontDestroyOnLoad
        internal bool assetRoot;     // root of a prefab made by Host.NewPrefab
        internal Scene sceneField;
        Transform m_transform;
        string m_tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Host.OnCreated(this);
            Attach(rect ? new RectTransform() : new Transform());
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && activeSelfField && (m_transform.parentField == null || m_transform.parentField.gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is accepted and null becomes Untagged here; Unity rejects a tag that is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        internal bool IsAsset => m_transform.root.gameObject.assetRoot;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Host.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t && m_transform == null) { m_transform = t; components.Insert(0, t); }
            else components.Add(c);
            Clone.FillDefaults(c);
            Host.OnComponentAdded(c);
        }

        // Unity turns the Transform into a RectTransform when a UI component needs one.
        void MakeRect()
        {
            if (m_transform is RectTransform) return;
            var old = m_transform;
            var rt = new RectTransform { go = this };
            rt.localPositionField = old.localPositionField; rt.localRotationField = old.localRotationField; rt.localScaleField = old.localScaleField;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentField = rt;
            old.children.Clear(); old.parentField = null;
            components[components.IndexOf(old)] = rt;
            m_transform = rt;
            old.destroyed = true;
            Host.components.Remove(old);
            Host.OnComponentAdded(rt);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// Adds what [RequireComponent] asks for first (a RectTransform replaces the Transform).
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { MakeRect(); return m_transform; }
            // Here the existing Transform is returned; Unity refuses to add a second Transform,
            // logs an error and returns null.
            if (type == typeof(Transform)) return m_transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in rc.types)
                    if (req == typeof(RectTransform)) MakeRect();
                    else if (GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && Alive(c)) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && Alive(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && Alive(c)) l.Add(t); return l.ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var t in InChildren<T>(includeInactive)) return t;
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => new List<T>(InChildren<T>(includeInactive)).ToArray();
        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            foreach (var go in Host.Tree(this))
                if (includeInactive || go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is T t && Alive(c)) yield return t;
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_transform; t != null; t = t.parentField)
                if (includeInactive || t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// The first active scene object with that name (or path "Parent/Child").
        public static GameObject Find(string name) => Host.FindActive(name);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledCalled, started, pending;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        /// Toggling sends OnEnable/OnDisable (when the object is active).
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; Host.Refresh(this); }
        }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy && awoken;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }
}
