// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform), written from this game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// A destroyed object compares equal to null, as Unity's do.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other) { return this == (other as Object); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject or of a component's GameObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Clone(source, map);
            return (T)map[original];
        }

        /// <summary>
        /// A copy with the same serialized fields: public ones and those marked to serialize.
        /// Everything else keeps its initial value, as in a fresh instance.
        /// </summary>
        internal Object CopyFields(Object target, Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.GetCustomAttributes().Any(a => a.GetType().Name == "SerializeField" || a.GetType().Name == "SerializeAttribute"))
                    {
                        field.SetValue(target, Remap(field.GetValue(this), map));
                    }
                }
            }
            return target;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            // Any other value is handed to the copy as it is. A List or an instance of a
            // serializable class is therefore shared by the original and the copy, and Objects
            // held in a List still point at the original hierarchy. Unity's Instantiate copies
            // such values and remaps the references inside them.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Part of the running scene: not destroyed and not under a prefab.
        /// </summary>
        internal bool InScene
        {
            get { return !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        internal void SetActiveQuietly(bool value) { active = value; }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.gameObject = this;
                    rect.TakeOver(transform);
                    components[0] = rect;
                }
                return transform;
            }
            var component = Attach((Component)Activator.CreateInstance(componentType, true));
            Engine.Refresh(this);
            return component;
        }

        internal Component AddComponentQuietly(Type componentType)
        {
            return Attach((Component)Activator.CreateInstance(componentType, true));
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                result.AddRange(components.OfType<T>());
                foreach (Transform child in transform)
                {
                    result.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return result.ToArray();
        }

        internal void Remove(Component component) { components.Remove(component); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    Engine.Refresh(gameObject);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine); }
    }

    /// <summary>
    /// Position, rotation about z and scale relative to the parent; the world values follow the
    /// parents' chain. Angles read back in 0..360, as Unity's do.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        [SerializeField]
        private Vector3 _localPosition;
        [SerializeField]
        private Vector3 _localEulerAngles;
        [SerializeField]
        private Vector3 _localScale = Vector3.one;

        internal void TakeOver(Transform old)
        {
            _localPosition = old._localPosition;
            _localEulerAngles = old._localEulerAngles;
            _localScale = old._localScale;
            parentTransform = old.parentTransform;
            children.AddRange(old.children);
            foreach (var child in children)
            {
                child.parentTransform = this;
            }
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Normalize(value.x), Normalize(value.y), Normalize(value.z)); }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        private static float Normalize(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        private float WorldRotation
        {
            get { return _localEulerAngles.z + (parentTransform == null ? 0 : parentTransform.WorldRotation); }
        }

        public Vector3 lossyScale
        {
            get
            {
                var p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? _localPosition : parentTransform.TransformPoint(_localPosition); }
            set { _localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            // The x and y read back here are the local values, not world ones as in Unity, because
            // only z is summed up the parent chain.
            get { return new Vector3(_localEulerAngles.x, _localEulerAngles.y, Normalize(WorldRotation)); }
            set
            {
                localEulerAngles = new Vector3(value.x, value.y, value.z - (parentTransform == null ? 0 : parentTransform.WorldRotation));
            }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            var s = lossyScale;
            var r = WorldRotation * Mathf.Deg2Rad;
            float x = local.x * s.x, y = local.y * s.y;
            var p = position;
            return new Vector3(p.x + x * Mathf.Cos(r) - y * Mathf.Sin(r), p.y + x * Mathf.Sin(r) + y * Mathf.Cos(r), p.z + local.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            var s = lossyScale;
            var r = -WorldRotation * Mathf.Deg2Rad;
            var d = world - position;
            float x = d.x * Mathf.Cos(r) - d.y * Mathf.Sin(r), y = d.x * Mathf.Sin(r) + d.y * Mathf.Cos(r);
            return new Vector3(Divide(x, s.x), Divide(y, s.y), Divide(d.z, s.z));
        }

        private static float Divide(float value, float scale) { return scale == 0 ? value : value / scale; }

        /// <summary>
        /// Reparenting keeps the world position, rotation and scale, as Unity's does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            if (parentTransform == newParent)
            {
                return;
            }
            var worldPosition = position;
            var worldAngles = eulerAngles;
            var worldScale = lossyScale;
            if (parentTransform == null)
            {
                Engine.RemoveRoot(gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent == null)
            {
                Engine.AddRoot(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            position = worldPosition;
            eulerAngles = worldAngles;
            var p = newParent == null ? Vector3.one : newParent.lossyScale;
            _localScale = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
            Engine.Refresh(gameObject);
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        internal void AttachQuietly(Transform child)
        {
            children.Add(child);
            child.parentTransform = this;
            Engine.RemoveRoot(child.gameObject);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only direct children are matched, by exact name. A path with slashes, which Unity's Find
        /// follows down the tree, finds nothing here.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>
    /// The anchored position is the local position's x and y.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 _sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The size is only stored: nothing in this stub reads it for layout or size, unlike Unity,
        /// where it sets the size of the rectangle.
        /// </summary>
        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }
    }
}
