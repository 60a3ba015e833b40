// Stand-in for Unity's scene and prefab files: builds objects from the project's plain layout texts
// (format in README.md), and copies a prefab on Instantiate. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Layout
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // Returns the root objects that the lines describe; a prefab's root stays out of the scene, and is known
        // by its name before its links are made, so that two prefabs may open each other.
        internal static List<GameObject> Build(string[] lines, string prefabName)
        {
            var objects = new Dictionary<string, GameObject>();
            var rootList = new List<GameObject>();
            var fields = new List<KeyValuePair<GameObject, string>>();
            GameObject current = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (char.IsWhiteSpace(raw[0]))
                {
                    fields.Add(new KeyValuePair<GameObject, string>(current, line));
                    continue;
                }
                int colon = line.IndexOf(" : ");
                string path = colon < 0 ? line : line.Substring(0, colon);
                current = Make(path, objects, rootList, prefabName != null);
                if (colon < 0) continue;
                foreach (string word in line.Substring(colon + 3).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (word == "inactive") current.active = false;
                    else if (word != "Transform" && word != "RectTransform") Attach(current, FindType(word));
                }
            }
            if (prefabName != null) Player.prefabs[prefabName] = rootList[0];
            foreach (KeyValuePair<GameObject, string> f in fields) SetField(f.Key, f.Value, objects);
            return rootList;
        }

        static GameObject Make(string path, Dictionary<string, GameObject> objects, List<GameObject> rootList, bool asset)
        {
            GameObject go;
            if (objects.TryGetValue(path, out go)) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Substring(slash + 1), asset);
            if (slash < 0) rootList.Add(go);
            else go.transform.SetParent(Make(path.Substring(0, slash), objects, rootList, asset).transform);
            objects[path] = go;
            return go;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            return c;
        }

        // "Type.field = value", where value is a number, "string", true/false, a vector, @path, prefab Name,
        // or for a Button's onClick "@path Type.method [argument]".
        static void SetField(GameObject go, string line, Dictionary<string, GameObject> objects)
        {
            int eq = line.IndexOf(" = ");
            string left = line.Substring(0, eq).Trim(), value = line.Substring(eq + 3).Trim();
            int dot = left.IndexOf('.');
            Component target = go.GetComponent(FindType(left.Substring(0, dot)));
            string member = left.Substring(dot + 1);
            FieldInfo field = target.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PropertyInfo property = field == null ? target.GetType().GetProperty(member) : null;
            Type type = field != null ? field.FieldType : property.PropertyType;
            object parsed;
            if (typeof(UnityEvent).IsAssignableFrom(type))
            {
                string[] words = Split(value);
                string[] call = words[1].Split('.');
                var listener = new PersistentCall
                {
                    target = Lookup(words[0], objects).GetComponent(FindType(call[0])),
                    method = call[1],
                    argument = words.Length > 2 ? Parse(words[2], null) : null
                };
                ((UnityEvent)field.GetValue(target)).persistent.Add(listener);
                return;
            }
            parsed = Convert(value, type, objects);
            if (field != null) field.SetValue(target, parsed);
            else property.SetValue(target, parsed);
        }

        static object Convert(string value, Type type, Dictionary<string, GameObject> objects)
        {
            if (value.StartsWith("@"))
            {
                GameObject go = Lookup(value, objects);
                return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            }
            if (value.StartsWith("prefab "))
            {
                GameObject prefab = Player.Prefab(value.Substring(7));
                return type == typeof(GameObject) ? (object)prefab : prefab.GetComponent(type);
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = (string)Parse(value, null);
                return asset;
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                string[] n = Split(value);
                var v = new Vector3(float.Parse(n[0], CultureInfo.InvariantCulture), float.Parse(n[1], CultureInfo.InvariantCulture),
                    n.Length > 2 ? float.Parse(n[2], CultureInfo.InvariantCulture) : 0);
                return type == typeof(Vector2) ? (object)(Vector2)v : v;
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            return Parse(value, type);
        }

        static object Parse(string value, Type type)
        {
            if (value.StartsWith("\"")) return value.Substring(1, value.Length - 2).Replace("\\n", "\n");
            if (value == "true" || value == "false") return value == "true";
            if (type == null) return int.Parse(value, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static GameObject Lookup(string reference, Dictionary<string, GameObject> objects)
        {
            GameObject go;
            if (!objects.TryGetValue(reference.Substring(1).Trim('"'), out go)) throw new ArgumentException("layout: no object " + reference);
            return go;
        }

        // Words split at spaces outside quotes.
        static string[] Split(string value)
        {
            var words = new List<string>();
            string word = "";
            bool quoted = false;
            foreach (char ch in value)
            {
                if (ch == '"') quoted = !quoted;
                if (ch == ' ' && !quoted) { if (word.Length > 0) words.Add(word); word = ""; }
                else word += ch;
            }
            if (word.Length > 0) words.Add(word);
            return words.ToArray();
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            var seen = new HashSet<string>();
            var pending = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            for (int i = 0; i < pending.Count; i++)
            {
                Assembly a = pending[i];
                if (!seen.Add(a.FullName)) continue;
                bool game = a == typeof(Component).Assembly;
                foreach (AssemblyName r in a.GetReferencedAssemblies()) game |= r.Name == typeof(Component).Assembly.GetName().Name;
                if (game)
                    foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) { types[name] = t; return t; }
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                    if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && !r.Name.StartsWith("xunit") && !seen.Contains(r.FullName))
                        try { pending.Add(Assembly.Load(r)); } catch (Exception) { }
            }
            throw new ArgumentException("layout: no component type " + name);
        }
    }

    internal static class Cloner
    {
        // Copies an object tree as Instantiate does: new components get their own field initialisers, then the
        // public and [SerializeField] fields, with links inside the tree pointed at the copies.
        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = Copy(source, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else Player.roots.Add(copy);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (!(pair.Key is Component)) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = Layout.Attach(copy, c.GetType());
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
            UnityEvent e = value as UnityEvent;
            if (e == null) return value;
            var copy = (UnityEvent)Activator.CreateInstance(e.GetType());
            foreach (PersistentCall call in e.persistent)
                copy.persistent.Add(new PersistentCall { target = (Component)Remap(call.target, map), method = call.method, argument = call.argument });
            return copy;
        }
    }
}
