// Stand-in for Unity's Object and ScriptableObject (UnityEngine). Plain: fake-null after Destroy, Instantiate deep-clones hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{

    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get => m_name; set => m_name = value ?? ""; }
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => instanceId;

        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn && (a is null || b is null || ReferenceEquals(a, b));
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Make(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Make(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone.Make(original, null, position, rotation);

        // ---- Destroy ----
        public static void Destroy(Object obj) { if (Alive(obj)) Host.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.dontDestroy = true;
        }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Clone.FillDefaults(so);
            Host.AwakeAsset(so);
            return so;
        }
    }

    /// Marks stand-in fields that Instantiate must not copy (hierarchy links, life-cycle state).
    [AttributeUsage(AttributeTargets.Field)] internal sealed class NoCloneAttribute : Attribute { }

    // The copy that Instantiate makes.
    internal static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubAssembly = typeof(Object).Assembly;

        internal static Object Make(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (original is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
            if (srcGo == null)
            {
                var copy = (Object)MemberwiseCopy(original);
                copy.destroyed = false;
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) Host.AwakeAsset(so);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Host.deferDepth++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                CopyTransforms(map);
                root.name = srcGo.name + "(Clone)";
                var t = root.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            finally { Host.deferDepth--; }
            Host.FlushAwake();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.activeSelfField = src.activeSelf;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cgo = CloneTree(child.gameObject, map);
                cgo.transform.AttachTo(go.transform);
            }
            return go;
        }

        static void CopyTransforms(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
                if (pair.Key is Transform src)
                {
                    var dst = (Transform)pair.Value;
                    CopyFields(src, dst, map);
                }
        }

        static object MemberwiseCopy(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsDefined(typeof(NoCloneAttribute))) continue;
                    if (t.Assembly != stubAssembly && !Serialized(fi)) continue;
                    list.Add(fi);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        // Unity copies serialized fields only: public or [SerializeField], not [NonSerialized], of a serializable type.
        static bool Serialized(FieldInfo fi)
        {
            if (fi.IsStatic || fi.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!fi.IsPublic && !fi.IsDefined(typeof(SerializeField))) return false;
            return SerializableType(fi.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            // In this stub jagged arrays and lists of lists count as serializable, so Instantiate
            // copies them, unlike Unity, whose serializer skips nested collections such as int[][]
            // or List<List<int>> and leaves those fields uncopied in the clone.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == stubAssembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// Unity's serializer never leaves a serialized string, list, array or [Serializable] class null: a new component
        /// or ScriptableObject of the game gets empty ones, as a scene or asset file would give them.
        internal static void FillDefaults(object target, int depth = 0)
        {
            var type = target.GetType();
            if (type.Assembly == stubAssembly || depth > 6) return;
            foreach (var fi in Fields(type))
            {
                if (fi.DeclaringType.Assembly == stubAssembly || fi.GetValue(target) != null) continue;
                var t = fi.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (!t.IsValueType && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && (typeof(Events.UnityEventBase).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false))
                         && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(t, true);
                    FillDefaults(v, depth + 1);
                }
                if (v != null) fi.SetValue(target, v);
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var fi in Fields(src.GetType()))
                fi.SetValue(dst, CopyValue(fi.GetValue(src), map, 0));
        }

        internal static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate) return v;
            if (v is Events.UnityEventBase ev) return ev.Copy();
            if (depth > 8) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == stubAssembly && type.Namespace == "UnityEngine") return v;
                var boxed = v;
                CopyPlain(v, boxed, map, depth);
                return boxed;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType)
            {
                var copy = MemberwiseCopy(v);
                CopyPlain(v, copy, map, depth);
                return copy;
            }
            return v;
        }

        // Fields of a plain [Serializable] class or struct (copied by value, references remapped).
        static void CopyPlain(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var val = fi.GetValue(src);
                    if (val == null || val.GetType().IsPrimitive || val is string) continue;
                    fi.SetValue(dst, CopyValue(val, map, depth + 1));
                }
        }
    }
}
