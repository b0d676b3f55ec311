// Stand-in for Unity's prefab assets and serializer: loads a view (JSON prefab, see shared DESIGN "Views") into a
// GameObject asset, and makes Instantiate's deep copy of a hierarchy and its components' fields.
//
// JSON: {"name":..., "active":true, "components":[{"type":"Full.Type.Name","fields":{...}}], "children":[...]}.
// A field value fills the field of that name (any visibility): numbers, strings, bools, enums by name or number,
// arrays/lists, serializable classes and structs as JSON objects.
// For a field of a UnityEngine.Object type: {"ref":"child/path"} names an object, or its component of the field's
// type, inside the same prefab ("" or "." = the root); {"resource":"path"} is Resources.Load(path) (another view or
// a text asset), for prefab-to-prefab links such as item templates. Unknown types are skipped with a warning.
//
// Instantiate copies, like Unity's serializer, the fields of the game's scripts that are public or [SerializeField];
// the fields of the stand-ins' components (NGUI, engine) are copied whatever their visibility. Not copied:
// [NonSerialized], readonly, delegates, and values of types Unity does not serialize (dictionaries, interfaces,
// plain classes without [Serializable]); they keep the values the constructor gave. References to objects and
// components inside the copied hierarchy point at the copy; other references are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    internal static class PrefabSerializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- loading a view ----

        internal static GameObject Load(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            var todo = new List<(object target, JsonData fields)>();
            GameObject root = Build(data, null, todo);
            foreach (var (target, fields) in todo) Fill(target, fields, root);
            return root;
        }

        static GameObject Build(JsonData node, Transform parent, List<(object, JsonData)> todo)
        {
            var go = new GameObject(node.ContainsKey("name") ? (string)node["name"] : "GameObject", true);
            if (node.ContainsKey("active") && node["active"] != null) go.m_active = (bool)node["active"];
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.children.Add(go.m_transform);
            }
            if (node.ContainsKey("components") && node["components"] != null)
            {
                foreach (JsonData comp in node["components"])
                {
                    string typeName = (string)comp["type"];
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogWarning("Prefab " + go.name + ": no component type " + typeName);
                        continue;
                    }
                    Component c = type == typeof(Transform) ? go.m_transform : (go.GetComponent(type) ?? AddQuietly(go, type));
                    if (comp.ContainsKey("fields") && comp["fields"] != null) todo.Add((c, comp["fields"]));
                }
            }
            if (node.ContainsKey("children") && node["children"] != null)
                foreach (JsonData child in node["children"]) Build(child, go.m_transform, todo);
            return go;
        }

        static Component AddQuietly(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && go.GetComponent(t) == null) AddQuietly(go, t);
            return go.CreateComponent(type);
        }

        static void Fill(object target, JsonData fields, GameObject root)
        {
            foreach (string key in fields.Keys)
            {
                FieldInfo f = FindField(target.GetType(), key);
                if (f != null) { f.SetValue(target, Convert(fields[key], f.FieldType, root)); continue; }
                Debug.LogWarning("Prefab " + root.name + ": " + target.GetType().Name + " has no field " + key);
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null) return f;
            }
            return null;
        }

        static object Convert(JsonData v, Type t, GameObject root)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.IsObject && v.ContainsKey("ref")) return Resolve(root, (string)v["ref"], t);
                if (v.IsObject && v.ContainsKey("resource")) return AsType(Resources.Load((string)v["resource"]), t);
                return null;
            }
            if (t == typeof(string)) return v.IsString ? (string)v : v.ToJson();
            if (t.IsEnum) return v.IsString ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, (long)Number(v));
            if (t == typeof(bool)) return v.IsBoolean ? (bool)v : Number(v) != 0;
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(Number(v), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Array a = Array.CreateInstance(e, v.Count);
                for (int i = 0; i < v.Count; i++) a.SetValue(Convert(v[i], e, root), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++) list.Add(Convert(v[i], e, root));
                return list;
            }
            object instance = New(t);
            Fill(instance, v, root);
            return instance;
        }

        static double Number(JsonData v)
        {
            if (v.IsInt) return (int)v;
            if (v.IsLong) return (long)v;
            if (v.IsDouble) return (double)v;
            if (v.IsString) return double.Parse((string)v, System.Globalization.CultureInfo.InvariantCulture);
            if (v.IsBoolean) return (bool)v ? 1 : 0;
            return 0;
        }

        static Object Resolve(GameObject root, string path, Type t)
        {
            Transform tr = path == "" || path == "." ? root.m_transform : root.m_transform.Find(path);
            if (tr == null) { Debug.LogWarning("Prefab " + root.name + ": no object at " + path); return null; }
            return AsType(tr.gameObject, t);
        }

        static Object AsType(Object o, Type t)
        {
            if (o == null || t.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go == null) return null;
            if (t == typeof(GameObject)) return go;
            return go.GetComponent(t);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool loadedAll;

        // A type by full name in the loaded assemblies (and, failing that, in those they reference and those beside
        // the program).
        internal static Type FindType(string fullName)
        {
            lock (types)
            {
                if (types.TryGetValue(fullName, out Type found)) return found;
                found = Scan(fullName);
                if (found == null && !loadedAll)
                {
                    loadedAll = true;
                    LoadAllAssemblies();
                    found = Scan(fullName);
                }
                if (found != null) types[fullName] = found;
                return found;
            }
        }

        static Type Scan(string fullName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(fullName, false);
                if (t != null) return t;
            }
            return null;
        }

        static void LoadAllAssemblies()
        {
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); }
                catch (Exception) { }
            }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (original is null || original.isDestroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            copy.m_transform.localPosition = source.m_transform.position;
            copy.m_transform.localRotation = source.m_transform.rotation;
            foreach (GameObject g in copy.Subtree()) g.isAsset = false;
            GameObject.SetRoot(copy, true);
            if (copy.activeInHierarchy) copy.ActivationChanged(true);
            return map.TryGetValue(original, out object o) ? (Object)o : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
            go.m_active = src.activeSelf;
            map[src] = go;
            Transform st = src.m_transform, dt = go.m_transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.isDestroyed) map[c] = go.CreateComponent(c.GetType());
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.m_gameObject, map);
                cc.m_transform.m_parent = dt;
                dt.children.Add(cc.m_transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == "Assembly-CSharp";
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (game && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            // Every struct type counts as serializable here, and CopyValue hands a struct back as
            // one value, so any reference fields inside it still point at the source's objects.
            // Unity serializes only its own structs and custom structs marked [Serializable], and
            // it copies their fields one by one.
            if (t.IsValueType) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsSerializable && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null array, List<> or [Serializable] class field stays null in the copy. Unity's
            // serializer keeps no null for such fields: the copy gets an empty array or list, or a
            // new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (v is IList list)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            if (depth > 7) return null;
            object copy = New(v.GetType());
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
