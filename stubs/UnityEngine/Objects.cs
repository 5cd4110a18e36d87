// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Plain and unrendered; the host builds scenes in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        private string mName;
        public virtual string name { get => mName; set => mName = value; }

        public static implicit operator bool(Object exists) => !(exists is null) && !exists.mDestroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x, yNull = !y;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Cloner.Clone(original, position, rotation);
        /// <summary>
        /// Returns the bare name; Unity's Object.ToString appends the type in parentheses, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mLive;
        private bool mActiveSelf = true;

        /// <summary>
        /// A GameObject made with no name is called "GameObject" in this stub, unlike Unity, whose
        /// parameterless constructor names it "New Game Object".
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        internal GameObject(string name, bool rect, bool register = true)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.mGameObject = this;
            mComponents.Add(transform);
            if (register) Engine.Register(this);
        }

        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag
        /// set is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy => mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Running => mLive && !mDestroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            if (value) Engine.AwakeTree(this);
            else Engine.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            mComponents.Add(component);
            if (Running && !Engine.Building) Engine.AwakeTree(this);
            return component;
        }

        public T GetComponent<T>() => (T)(object)mComponents.FirstOrDefault(c => c is T);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            foreach (var go in Hierarchy(includeInactive)) result.AddRange(go.mComponents.OfType<T>());
            return result.ToArray();
        }

        /// <summary>This object and its children, depth first; inactive branches skipped unless asked.</summary>
        internal IEnumerable<GameObject> Hierarchy(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.mChildren.ToList())
                foreach (var go in child.gameObject.Hierarchy(includeInactive)) yield return go;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject.transform;
        public override string name { get => mGameObject.name; set => mGameObject.name = value; }
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled only stores the flag in this stub, unlike Unity, where enabling or
        /// disabling a MonoBehaviour calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
            => Engine.StartCoroutine(this, (IEnumerator)Messages.Find(GetType(), methodName, 0).Invoke(this, null), methodName);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => mParent; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            mParent?.mChildren.Remove(this);
            mParent = parent;
            parent?.mChildren.Add(this);
            position = p;
            rotation = r;
            Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
            localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
        }

        private static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);

        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// anchoredPosition is just the x and y of localPosition in this stub, unlike Unity, where
        /// it is measured from the reference point given by the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    /// <summary>Finds message methods (Update, OnTriggerEnter...) by name on a type or its bases, private ones too.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> sCache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (sCache.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return sCache[key] = found;
        }

        public static bool Send(Component target, string name, params object[] args)
        {
            var method = Find(target.GetType(), name, args.Length);
            if (method == null) return false;
            // As in Unity, a script's exception is logged and the frame goes on.
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.WriteLine("[Exception] " + e.InnerException); }
            return true;
        }
    }

    /// <summary>Instantiate: a deep copy whose references into the copied hierarchy point at the copies.</summary>
    internal static class Cloner
    {
        public static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var sourceRoot = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copyRoot = CopyTree(sourceRoot, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copyRoot.transform.position = position ?? sourceRoot.transform.position;
            copyRoot.transform.rotation = rotation ?? sourceRoot.transform.rotation;
            foreach (var go in copyRoot.Hierarchy()) Engine.Register(go);
            if (!Engine.Building) Engine.AwakeTree(copyRoot);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // A copy keeps the source's exact name, unlike Unity's Instantiate, which appends
            // "(Clone)" to the name of the copied root.
            var copy = new GameObject(source.name, source.transform is RectTransform, false) { tag = source.tag };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) { copy.transform.SetParent(parent); }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.mComponents.Skip(1))
            {
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.mGameObject = copy;
                copy.mComponents.Add(c);
                map[component] = c;
            }
            foreach (var child in source.transform.mChildren) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engineType || (f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField));
                    if (!serialized || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
                // An instance of a plain [Serializable] class is shared by original and copy in
                // this stub, while Unity's Instantiate gives the copy its own instance.
                default: return value;
            }
        }
    }
}
