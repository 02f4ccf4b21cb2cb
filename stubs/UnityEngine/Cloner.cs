// Stand-in for Unity's Instantiate (serialized-field copy with references into the copied hierarchy remapped)
// and for prefab assets, which ship as text descriptors (see DESIGN "Prefabs and scenes in their plainest form").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool prev = EngineHost.buildingAsset;
            EngineHost.buildingAsset = true;
            GameObject root;
            try
            {
                root = Build(src, null, map);
                foreach (var kv in map.ToList())
                    if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
            }
            finally { EngineHost.buildingAsset = prev; }
            root.name = src.name + "(Clone)";
            if (pos.HasValue) { root.transform.localPosition = pos.Value; root.transform.localRotation = rot.Value; }
            if (!prev)
            {
                EngineHost.SetInScene(root);
                if (root.alive) EngineHost.Propagate(root, true);
            }
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { layer = src.layer };
            g.m_Active = src.m_Active;
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children) Build(ch.gameObject, g.transform, map);
            return g;
        }

        // The fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized];
        // engine classes keep all their state.
        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (t.Assembly == engine) { yield return f; continue; }
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !CanSerialize(f.FieldType, true)) continue;
                    yield return f;
                }
        }

        static bool CanSerialize(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && CanSerialize(t.GetGenericArguments()[0], false);
            if (t.IsValueType) return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Serialized(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(CopyValue(x, map, depth));
                return n;
            }
            if (depth > 7 || !CanSerialize(v.GetType(), false)) return v;
            // Copies the value as its own runtime type; Unity's serializer rebuilds a plain field
            // as its declared type, so a subclass instance would lose its extra fields there.
            Type t = v.GetType();
            object c = t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        // ---- prefab descriptors ----
        internal static GameObject LoadPrefab(string path, string file, Dictionary<string, Object> cache, string key)
        {
            string[] lines = File.ReadAllLines(file).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            var values = new Dictionary<string, string>();
            foreach (string line in lines.Skip(1))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            bool prev = EngineHost.buildingAsset;
            EngineHost.buildingAsset = true;
            try
            {
                var go = new GameObject(Path.GetFileName(path));
                cache[key] = go;
                var added = new List<Component>();
                foreach (string cls in lines.Length > 0 ? lines[0].Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries) : new string[0])
                {
                    Type t = EngineHost.FindType(cls);
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("Prefab " + path + ": no component class " + cls); continue; }
                    added.Add(t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t));
                }
                var counts = new Dictionary<string, int>();
                foreach (var kv in values.Where(v => v.Key.IndexOf('.') < 0))
                {
                    Component owner = added.FirstOrDefault(c => FindField(c.GetType(), kv.Key) != null);
                    if (owner == null) { Debug.LogError("Prefab " + path + ": no field " + kv.Key); continue; }
                    try { Apply(owner, FindField(owner.GetType(), kv.Key), kv.Value, counts); }
                    catch (Exception e) { Debug.LogError("Prefab " + path + ": bad value for " + kv.Key + ": " + e.Message); }
                }
                foreach (Component c in added)
                    Fill(c, new HashSet<Type> { c.GetType() }, counts, values.Keys);
                Shape(go, path, lines.Skip(1));
                return go;
            }
            finally { EngineHost.buildingAsset = prev; }
        }

        // What the flat fill can't give, line by line in order: "x < y" puts the child x under the child y (blank ones
        // where there are none), "x : T U" adds components to the child x, "x.f = v" sets field f of a component on the
        // child x (x may be a path a.b; a list's children are a.0, a.1, ...; a Transform field's v may name a child;
        // v "-" leaves the field empty, as "f = -" does on the root).
        static void Shape(GameObject go, string path, IEnumerable<string> lines)
        {
            Transform Node(string n)
            {
                Transform t = go.transform;
                foreach (string seg in System.Text.RegularExpressions.Regex.Replace(n.Trim(), @"\.(\d+)", "$1").Split('.'))
                    if ((t = EngineHost.Subtree(t.gameObject).Select(g => g.transform).FirstOrDefault(x => x.name == seg)) == null) return null;
                return t;
            }
            foreach (string line in lines)
            {
                int eq = line.IndexOf('='), lt = line.IndexOf('<'), co = line.IndexOf(':');
                if (eq > 0)
                {
                    string key = line.Substring(0, eq).Trim();
                    int dot = key.LastIndexOf('.');
                    if (dot < 0) { ShareList(go, key, line.Substring(eq + 1).Trim()); continue; }
                    Transform t = Node(key.Substring(0, dot));
                    string name = key.Substring(dot + 1);
                    Component owner = t == null ? null : t.gameObject.comps.FirstOrDefault(c => !(c is Transform) && FindField(c.GetType(), name) != null);
                    if (owner == null) { Debug.LogError("Prefab " + path + ": no field " + key); continue; }
                    var counts = new Dictionary<string, int>();
                    FieldInfo field = FindField(owner.GetType(), name);
                    Transform child = field.FieldType == typeof(Transform) ? Node(line.Substring(eq + 1)) : null;
                    try { if (child != null) field.SetValue(owner, child); else Apply(owner, field, line.Substring(eq + 1).Trim(), counts); }
                    catch (Exception e) { Debug.LogError("Prefab " + path + ": bad value for " + key + ": " + e.Message); }
                    if (counts.Count > 0) Fill(owner, new HashSet<Type> { owner.GetType() }, counts, counts.Keys);
                }
                else if (lt > 0)
                {
                    Transform t = Node(line.Substring(0, lt)), parent = Node(line.Substring(lt + 1));
                    if (parent == null) { parent = new GameObject(line.Substring(lt + 1).Trim()).transform; parent.SetParent(go.transform, false); }
                    if (t == null) t = new GameObject(line.Substring(0, lt).Trim()).transform;
                    t.SetParent(parent, false);
                }
                else if (co > 0)
                {
                    Transform t = Node(line.Substring(0, co));
                    foreach (string cls in line.Substring(co + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Type type = EngineHost.FindType(cls);
                        if (t == null || type == null) { Debug.LogError("Prefab " + path + ": bad line " + line); continue; }
                        Component c = t.gameObject.GetComponent(type) ?? t.gameObject.AddComponent(type);
                        Fill(c, new HashSet<Type> { type }, null, null);
                    }
                }
            }
        }

        // "list = other" on the root: the list holds the components of its item type on the other list's items.
        static void ShareList(GameObject go, string key, string other)
        {
            Component o = go.comps.FirstOrDefault(c => !(c is Transform) && FindField(c.GetType(), key) != null && FindField(c.GetType(), other) != null);
            if (o == null || !(FindField(o.GetType(), other).GetValue(o) is IList items)) return;
            FieldInfo to = FindField(o.GetType(), key);
            Type et = ElementType(to.FieldType);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
            foreach (Component c in items) list.Add(c.gameObject.GetComponent(et) ?? c.gameObject.AddComponent(et));
            to.SetValue(o, list);
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Fields);
                if (f != null) return f;
            }
            return null;
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static void Apply(Component owner, FieldInfo f, string value, Dictionary<string, int> counts)
        {
            Type ft = f.FieldType, et = ElementType(ft);
            if (value == "-") { if (f.GetValue(owner) is Component blank && blank.transform.parent == owner.transform) Object.DestroyImmediate(blank.gameObject); f.SetValue(owner, null); return; }
            bool isNumber = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double num);
            if (et != null && et.IsPrimitive && ft.IsGenericType)   // a list of numbers: its values, "5" or "1,5"
            {
                var values = (IList)Activator.CreateInstance(ft);
                foreach (string v in value.Split(',')) values.Add(Convert.ChangeType(v.Trim(), et, CultureInfo.InvariantCulture));
                f.SetValue(owner, values);
                return;
            }
            if (et != null && isNumber) { counts[f.Name] = (int)num; return; }
            if (et != null) return;   // "list = other": ShareList
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                var asset = Resources.Load(value, typeof(GameObject)) as GameObject;
                if (asset == null) { Debug.LogError("Prefab field " + f.Name + ": no prefab " + value); return; }
                f.SetValue(owner, ft == typeof(GameObject) ? asset : (object)asset.GetComponent(ft));
                return;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(ft)) f.SetValue(owner, Resources.Load(value, ft));
            else if (ft == typeof(string)) f.SetValue(owner, value);
            else if (ft.IsEnum) f.SetValue(owner, Enum.Parse(ft, value));
            else f.SetValue(owner, Convert.ChangeType(value, ft, CultureInfo.InvariantCulture));
        }

        // Empty object-reference fields get blank children named after the field, carrying the field's type.
        internal static void Fill(Component comp, HashSet<Type> path, Dictionary<string, int> counts, ICollection<string> given)
        {
            // Unity leaves an unassigned reference null; here each one gets a new child made by
            // Child, which fills that child's own fields in turn, and the path set stops any type
            // that would contain itself.
            foreach (FieldInfo f in Serialized(comp.GetType()))
            {
                if (f.DeclaringType.Assembly == engine) continue;
                Type ft = f.FieldType, et = ElementType(ft);
                if (given != null && given.Contains(f.Name) && !counts.ContainsKey(f.Name)) continue;
                if (et == null)
                {
                    if (!Fillable(ft, path) || f.GetValue(comp) as Object) continue;
                    f.SetValue(comp, Child(comp, f.Name, ft, path));
                }
                else if (Fillable(et, path))
                {
                    int n = counts != null && counts.TryGetValue(f.Name, out int c) ? c : 0;
                    if (n == 0 && f.GetValue(comp) is ICollection existing && existing.Count > 0) continue;
                    Array items = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++) items.SetValue(Child(comp, f.Name + i, et, path), i);
                    if (ft.IsArray) f.SetValue(comp, items);
                    else { var list = (IList)Activator.CreateInstance(ft); foreach (object x in items) list.Add(x); f.SetValue(comp, list); }
                }
                // Unity gives a serialized list or array of plain values an empty one, never null.
                else if ((et.IsPrimitive || et.IsEnum || et == typeof(string)) && f.GetValue(comp) == null)
                    f.SetValue(comp, ft.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(ft));
            }
        }

        static bool Fillable(Type t, HashSet<Type> path) =>
            t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && !path.Contains(t);

        static object Child(Component owner, string name, Type t, HashSet<Type> path)
        {
            var g = new GameObject(name);
            g.transform.SetParent(owner.transform, false);
            if (t == typeof(GameObject)) return g;
            if (t == typeof(Transform)) return g.transform;
            Component c = g.AddComponent(t);
            Fill(c, new HashSet<Type>(path) { t }, null, null);
            return c;
        }
    }
}
