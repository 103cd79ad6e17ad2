// Stand-in for the Unity engine (UnityEngine): the object tree, components, Instantiate and Destroy.
// Not the engine: no rendering, physics or audio; only what the game's code calls, doing that work for real.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string mName;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives the bare name, which stays null on an object that was never named; Unity's
        /// ToString adds the type in parentheses after the name.
        /// </summary>
        public override string ToString() { return name; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Clone(null);
            if (original is Component c)
            {
                GameObject copy = c.gameObject.Clone(null);
                return copy.GetComponent(c.GetType());
            }
            // Any other object, such as a Material or a TextAsset, comes back as the same
            // instance; Unity's Instantiate returns a new copy.
            return original;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Destroys at the end of the frame, as Unity does; a component alone or a whole GameObject tree.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            PlayerLoop.destroyQueue.Add(obj);
            if (obj is GameObject go) go.destroyRequested = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        internal bool destroyRequested;
        bool mActive = true;
        Transform mTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            mTransform = new Transform();
            mTransform.Attach(this);
            components.Add(mTransform);
            if (!asset) PlayerLoop.roots.Add(this);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.parent)
                    if (!t.gameObject.mActive || t.gameObject.destroyRequested) return false;
                return true;
            }
        }

        internal bool InScene { get { return !isAsset && !destroyed; } }

        public void SetActive(bool value) { mActive = value; }

        public static GameObject Find(string path)
        {
            // The leading slash is dropped and the first segment must name a root, so a plain name
            // finds only root objects; Unity's Find matches an active object of that name at any
            // depth unless the name starts with a slash.
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                if (parts.Length == 1) return root;
                Transform t = root.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (InScene && activeInHierarchy) PlayerLoop.Awake(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            PlayerLoop.Send(c, "OnDestroy");
            c.destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !mActive) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in mTransform.children) child.gameObject.Collect(list, includeInactive);
        }

        /// <summary>Copies this tree with its components; references between objects of the tree point at the copies.</summary>
        internal GameObject Clone(Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(map, false);
            copy.name = name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (!(o is Component c) || c is Transform) continue;
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
                            f.SetValue(c, mapped);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in copy.GetComponentsInChildren<Component>(true))
                if (c.gameObject.activeInHierarchy) PlayerLoop.Awake(c);
            return copy;
        }

        GameObject CopyTree(Dictionary<Object, Object> map, bool asset)
        {
            GameObject copy = new GameObject(name, true) { mActive = mActive, layer = layer };
            map[this] = copy;
            Transform tr = copy.mTransform;
            tr.localPosition = mTransform.localPosition;
            tr.localRotation = mTransform.localRotation;
            tr.localScale = mTransform.localScale;
            map[mTransform] = tr;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                // This is a memberwise copy, so lists, arrays and other references that are not
                // engine objects stay shared with the original, and private fields that are not
                // serialized keep their values. Unity builds the clone from serialized data
                // instead, which gives new collections and leaves fields that are not serialized
                // at their defaults.
                Component componentCopy = (Component)c.ShallowCopy();
                componentCopy.Attach(copy);
                componentCopy.awoken = componentCopy.started = false;
                copy.components.Add(componentCopy);
                map[c] = componentCopy;
            }
            foreach (Transform child in mTransform.children)
                child.gameObject.CopyTree(map, true).mTransform.SetParent(tr, false);
            if (!asset)
            {
                copy.isAsset = false;
                foreach (Transform t in copy.GetComponentsInChildren<Transform>(true)) t.gameObject.isAsset = false;
                PlayerLoop.roots.Add(copy);
            }
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in mTransform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) PlayerLoop.Send(c, "OnDestroy");
            if (mTransform.parent != null) mTransform.parent.children.Remove(mTransform);
            PlayerLoop.roots.Remove(this);
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
        }
    }

    public class Component : Object
    {
        GameObject mGameObject;
        internal bool awoken, started;

        internal void Attach(GameObject go) { mGameObject = go; }

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
