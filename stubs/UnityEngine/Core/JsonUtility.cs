// Stand-in for Unity's JsonUtility: JSON over the fields Unity serializes (public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4 }))
                    WriteObject(w, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return Parse(json, Activator.CreateInstance(type, true));
        }
        static object Parse(string json, object target)
        {
            try
            {
                using (var doc = JsonDocument.Parse(json))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                    return ReadObject(doc.RootElement, target, 0);
                }
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            w.WriteStartObject();
            if (obj == null && HasDefaultConstructor(type)) obj = Activator.CreateInstance(type, true);
            if (obj != null && depth <= MaxDepth)
                foreach (var f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum || t == typeof(char)) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsFinite(d)) { if (t == typeof(float)) w.WriteNumberValue((float)v); else w.WriteNumberValue(d); }
                else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, item, e, depth);
                w.WriteEndArray();
            }
            else WriteObject(w, v, t, depth);
        }

        // The serialized fields, less those of .NET's own collection and value types (a Dictionary, a DateTime), which Unity leaves out.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (var f in Serializer.SerializedFields(type))
            {
                var t = ElementType(f.FieldType) ?? f.FieldType;
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == null || !t.Namespace.StartsWith("System")) yield return f;
            }
        }

        static bool HasDefaultConstructor(Type t) { return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null; }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static object ReadObject(JsonElement e, object target, int depth)
        {
            if (depth > MaxDepth) return target;
            foreach (var f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var p)) f.SetValue(target, ReadValue(p, f.FieldType, f.GetValue(target), depth + 1));
            return target;
        }

        // A value of the wrong JSON kind leaves the field as it was.
        static object ReadValue(JsonElement e, Type t, object existing, int depth)
        {
            var k = e.ValueKind;
            if (t == typeof(string)) return k == JsonValueKind.String ? e.GetString() : existing;
            if (t == typeof(bool)) return k == JsonValueKind.True || k == JsonValueKind.False ? e.GetBoolean() : existing;
            if (t.IsEnum) return k == JsonValueKind.Number && e.TryGetInt64(out var n) ? Enum.ToObject(t, n) : existing;
            if (t.IsPrimitive)
            {
                if (k == JsonValueKind.String && (t == typeof(float) || t == typeof(double)) && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) return Convert.ChangeType(s, t);
                if (k != JsonValueKind.Number) return existing;
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
                if (t == typeof(ulong)) return e.TryGetUInt64(out var u) ? u : existing;
                return e.TryGetInt64(out var l) ? Convert.ChangeType(l, t, CultureInfo.InvariantCulture) : existing;
            }
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (ElementType(t) is Type et)
            {
                if (k != JsonValueKind.Array) return existing;
                var items = new List<object>();
                foreach (var item in e.EnumerateArray()) items.Add(ReadValue(item, et, et.IsValueType ? Activator.CreateInstance(et) : null, depth));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (k != JsonValueKind.Object) return existing;
            var obj = existing ?? (HasDefaultConstructor(t) ? Activator.CreateInstance(t, true) : null);
            return obj == null ? null : ReadObject(e, obj, depth);
        }
    }
}
