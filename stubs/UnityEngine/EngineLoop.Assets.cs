// Stand-in for Unity's serializer: cloning for Instantiate, serialized-field defaults, assets from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                // Unity's Instantiate also copies an object that is neither a GameObject nor a
                // Component, such as a ScriptableObject; this stub throws an ArgumentException
                // instead.
                throw new ArgumentException("Instantiate was given no object to copy.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (o is Component c && c is not Transform)
                {
                    Remap(c, map);
                }
            }
            root.transform.Attach(parent);
            if (position != null)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            if (root.InScene)
            {
                Activate(root, true);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name, false) { active = g.active };
            copy.components.Clear();
            map[g] = copy;
            foreach (Component c in g.components)
            {
                if (!c.destroyed)
                {
                    var cc = (Component)c.CloneShallow();
                    cc.OnCloned();
                    copy.AddInternal(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform t in g.transform.children)
            {
                Transform ct = CloneTree(t.gameObject, map).transform;
                ct._parent = copy.transform;
                copy.transform.children.Add(ct);
            }
            return copy;
        }

        // Points references into the cloned tree at the clone's parts; lists and arrays are copied.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                            {
                                na.SetValue(me, i);
                            }
                        }
                        f.SetValue(c, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                        {
                            nl.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                        }
                        f.SetValue(c, nl);
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && t.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // Like Unity's serializer: a null serialized list, array or [Serializable] object gets an empty one.
        internal static void InitSerialized(object o, int depth)
        {
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(o, Activator.CreateInstance(t));
                }
                else if (IsSerializableClass(t) && depth < 7)
                {
                    object v = Activator.CreateInstance(t, true);
                    InitSerialized(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        /// <summary>Fills the asset's serialized fields from JSON, as Unity loads an asset, then calls OnEnable.</summary>
        public static void LoadAsset(ScriptableObject asset, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                Fill(asset, doc.RootElement);
            }
            SendMessage(asset, "OnEnable");
        }

        static void Fill(object o, JsonElement e)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                foreach (FieldInfo f in SerializedFields(o.GetType()))
                {
                    if (f.Name == p.Name)
                    {
                        f.SetValue(o, Read(f.FieldType, p.Value));
                        break;
                    }
                }
            }
            InitSerialized(o, 0);
        }

        static object Read(Type t, JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return e.GetString();
            }
            if (t.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
            }
            if (t == typeof(int))
            {
                return e.GetInt32();
            }
            if (t == typeof(float))
            {
                return e.GetSingle();
            }
            if (t == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (t == typeof(Color))
            {
                return new Color(Num(e, "r", 0), Num(e, "g", 0), Num(e, "b", 0), Num(e, "a", 1));
            }
            if (t == typeof(Texture2D) || t == typeof(Texture))
            {
                return new Texture2D((int)Num(e, "width", 1), (int)Num(e, "height", 1));
            }
            if (t == typeof(ParticleSystem))
            {
                var ps = CreatePrefab(e.GetProperty("name").GetString()).AddComponent<ParticleSystem>();
                ParticleSystem.MainModule main = ps.main;
                main.duration = Num(e, "duration", 1);
                return ps;
            }
            if (t.IsArray)
            {
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    items.Add(Read(t.GetElementType(), item));
                }
                Array a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    a.SetValue(items[i], i);
                }
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Read(t.GetGenericArguments()[0], item));
                }
                return list;
            }
            object o = Activator.CreateInstance(t, true);
            Fill(o, e);
            return o;
        }

        static float Num(JsonElement e, string name, float fallback)
        {
            return e.TryGetProperty(name, out JsonElement v) ? v.GetSingle() : fallback;
        }
    }
}
