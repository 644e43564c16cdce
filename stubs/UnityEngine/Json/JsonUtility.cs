// Stand-in for UnityEngine.JsonUtility (Unity engine, not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

#pragma warning disable SYSLIB0050 // the NotSerialized/Serializable flags are what Unity reads

namespace UnityEngine
{
    /// <summary>
    /// Writes objects as JSON by reflecting over the fields that Fields picks (public or marked
    /// SerializeField, not readonly or NonSerialized, of a supported type), and reads JSON back
    /// through System.Text.Json into a new instance. Nesting stops at a depth of ten, and nested
    /// class fields left null are filled with new instances.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException("type");
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(json, options))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                // Any type with a constructor is instantiated here, including UnityEngine.Object
                // subclasses such as MonoBehaviour, which Unity's FromJson rejects with an
                // ArgumentException.
                object obj = NewInstance(type);
                return ReadObject(doc.RootElement, obj, 0);
            }
        }

        // ---- fields Unity serializes ----

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type)
        {
            lock (fieldCache)
            {
                List<FieldInfo> list;
                if (fieldCache.TryGetValue(type, out list)) return list;
                list = new List<FieldInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && !HasAttribute(f, "SerializeField")) continue;
                        if (!IsSupported(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                fieldCache[type] = list;
                return list;
            }
        }

        static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n == name || n == name + "Attribute") return true;
            }
            return false;
        }

        static bool IsPrimitive(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string);
        }

        static bool IsUnityObject(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.Object") return true;
            return false;
        }

        static bool IsSerializableCustom(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsAbstract || t.IsInterface) return false;
            // Fields of UnityEngine.Object types are dropped here, whereas Unity writes such
            // references as an instanceID entry.
            if (IsUnityObject(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            if (t.Namespace == "UnityEngine") return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsElementSupported(Type t)
        {
            return IsPrimitive(t) || IsSerializableCustom(t);
        }

        static bool IsSupported(Type t)
        {
            if (IsPrimitive(t) || IsSerializableCustom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementSupported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementSupported(t.GetGenericArguments()[0]);
            return false;
        }

        static object NewInstance(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            return Activator.CreateInstance(t, true);
        }

        // ---- writing ----

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            List<FieldInfo> fields = Fields(obj.GetType());
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(obj);
                if (IsSerializableCustom(f.FieldType) && depth >= MaxDepth) continue;
                if (!first) sb.Append(',');
                first = false;
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, f.Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, v, f.FieldType, pretty, depth + 1);
            }
            if (!first) NewLine(sb, pretty, depth);
            sb.Append('}');
        }

        static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (!pretty) return;
            sb.Append('\n');
            sb.Append(' ', depth * 4);
        }

        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int depth)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t == typeof(char)) { sb.Append(((int)(char)v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { WriteNumber(sb, (float)v); return; }
            if (t == typeof(double)) { WriteNumber(sb, (double)v); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = v as IList;
                sb.Append('[');
                int n = list == null ? 0 : list.Count;
                for (int i = 0; i < n; i++)
                {
                    if (i > 0) sb.Append(',');
                    NewLine(sb, pretty, depth + 1);
                    WriteValue(sb, list[i], et, pretty, depth + 1);
                }
                if (n > 0) NewLine(sb, pretty, depth);
                sb.Append(']');
                return;
            }
            // nested serializable class or struct; null is written as a fresh instance
            WriteObject(sb, v ?? NewInstance(t), pretty, depth);
        }

        static void WriteNumber(StringBuilder sb, float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) { sb.Append(f.ToString(CultureInfo.InvariantCulture)); return; }
            sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
        }

        static void WriteNumber(StringBuilder sb, double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) { sb.Append(d.ToString(CultureInfo.InvariantCulture)); return; }
            sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----

        static object ReadObject(JsonElement e, object obj, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v))
                {
                    object current = f.GetValue(obj);
                    object value;
                    if (TryRead(v, f.FieldType, current, depth + 1, out value)) f.SetValue(obj, value);
                }
                else if (!f.FieldType.IsValueType && IsSerializableCustom(f.FieldType) && f.GetValue(obj) == null && depth < MaxDepth)
                {
                    f.SetValue(obj, FillNulls(NewInstance(f.FieldType), depth + 1));
                }
            }
            return obj;
        }

        // A new nested instance gets its own null class fields filled, as Unity's serializer does.
        static object FillNulls(object obj, int depth)
        {
            if (depth >= MaxDepth) return obj;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!f.FieldType.IsValueType && IsSerializableCustom(f.FieldType) && f.GetValue(obj) == null)
                    f.SetValue(obj, FillNulls(NewInstance(f.FieldType), depth + 1));
            }
            return obj;
        }

        static bool TryRead(JsonElement v, Type t, object current, int depth, out object value)
        {
            value = null;
            if (t == typeof(string))
            {
                if (v.ValueKind == JsonValueKind.String) { value = v.GetString(); return true; }
                if (v.ValueKind == JsonValueKind.Number || v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                {
                    value = v.GetRawText(); return true;
                }
                return false;
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) { value = v.GetBoolean(); return true; }
                if (v.ValueKind == JsonValueKind.Number) { value = v.GetDouble() != 0; return true; }
                return false;
            }
            if (t.IsEnum || t.IsPrimitive)
            {
                double d;
                if (v.ValueKind == JsonValueKind.Number) d = v.GetDouble();
                else if (v.ValueKind == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { }
                else return false;
                if (t.IsEnum)
                {
                    value = Enum.ToObject(t, (long)d);
                    return true;
                }
                if (t == typeof(float)) value = (float)d;
                else if (t == typeof(double)) value = d;
                else if (t == typeof(long) && v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out long l)) value = l;
                else if (t == typeof(ulong) && v.ValueKind == JsonValueKind.Number && v.TryGetUInt64(out ulong ul)) value = ul;
                else if (t == typeof(char)) value = (char)(int)d;
                else value = Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                return true;
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (v.ValueKind != JsonValueKind.Array) return false;
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object iv;
                    if (!TryRead(item, et, null, depth, out iv))
                        iv = IsSerializableCustom(et) ? FillNulls(NewInstance(et), depth) : (et.IsValueType ? Activator.CreateInstance(et) : (et == typeof(string) ? "" : null));
                    items.Add(iv);
                }
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    value = arr;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (object o in items) list.Add(o);
                    value = list;
                }
                return true;
            }
            if (IsSerializableCustom(t))
            {
                if (v.ValueKind != JsonValueKind.Object || depth > MaxDepth) return false;
                object target = current ?? NewInstance(t);
                value = ReadObject(v, target, depth);
                return true;
            }
            return false;
        }
    }
}
