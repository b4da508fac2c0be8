// Stands in for the Unity engine: UnityEngine.JsonUtility, with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// JSON by Unity's serializer rules: public fields and [SerializeField] private fields (base class
    /// first, in declaration order) of the object and of nested [Serializable] classes and structs;
    /// List&lt;T&gt; and arrays; enums as numbers. No properties, dictionaries, static, readonly or
    /// [NonSerialized] fields. ToJson writes null strings as "", null lists as [] and null nested
    /// objects as fresh ones. FromJson builds the object with its parameterless constructor (or
    /// none, if it has none), ignores unknown keys and leaves missing ones as they are.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        /// <summary>
        /// This always writes compact JSON; this stub has no prettyPrint overload, which Unity
        /// offers.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            object parsed = new Reader(json).ReadDocument();
            Dictionary<string, object> map = parsed as Dictionary<string, object>;
            if (map == null) throw new ArgumentException("JSON must represent an object type.");
            // This builds any T. Unity refuses to create MonoBehaviour or ScriptableObject types
            // this way and throws, pointing to FromJsonOverwrite instead.
            return (T)Populate(CreateInstance(typeof(T)), map);
        }

        #region Fields

        /// <summary>The fields Unity would serialize, base class first.</summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializable(f.FieldType, true)) continue;
                    fields.Add(f);
                }
            }
            return fields;
        }

        static bool IsPrimitive(Type t)
        {
            return t == typeof(string) || t == typeof(bool) || t == typeof(float) || t == typeof(double)
                || t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
                || t == typeof(uint) || t == typeof(ulong) || t == typeof(ushort) || t == typeof(sbyte);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsSerializable(Type t, bool allowList)
        {
            if (IsPrimitive(t) || t.IsEnum) return true;
            Type element = ElementType(t);
            if (element != null) return allowList && IsSerializable(element, false);
            if (t.Assembly == typeof(object).Assembly || t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
        }

        #endregion

        #region Writing

        static void WriteObject(StringBuilder sb, object obj, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (depth >= MaxDepth && !IsPrimitive(f.FieldType) && !f.FieldType.IsEnum) continue;
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.FieldType, f.GetValue(obj), depth + 1);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, Type type, object value, int depth)
        {
            if (type == typeof(string)) WriteString(sb, (string)value ?? "");
            else if (type == typeof(bool)) sb.Append((bool)value ? "true" : "false");
            else if (type == typeof(float)) WriteDouble(sb, (float)value);
            else if (type == typeof(double)) WriteDouble(sb, (double)value);
            else if (type.IsEnum) sb.Append(System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            else if (IsPrimitive(type)) sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (ElementType(type) != null)
            {
                Type element = ElementType(type);
                sb.Append('[');
                if (value != null)
                {
                    bool first = true;
                    foreach (object item in (IEnumerable)value)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteValue(sb, element, item, depth);
                    }
                }
                sb.Append(']');
            }
            else WriteObject(sb, value ?? CreateInstance(type), depth);
        }

        /// <summary>Shortest round-trip digits, with ".0" on whole numbers, as Unity writes them.</summary>
        static void WriteDouble(StringBuilder sb, double d)
        {
            string s = d.ToString("G15", CultureInfo.InvariantCulture);
            for (int digits = 16; digits <= 17 && double.Parse(s, CultureInfo.InvariantCulture) != d; digits++)
                s = d.ToString("G" + digits, CultureInfo.InvariantCulture);
            sb.Append(s);
            if (s.IndexOfAny(new[] { '.', 'E', 'e', 'N', 'I' }) < 0) sb.Append(".0");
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
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        #endregion

        #region Reading

        static object Populate(object target, Dictionary<string, object> map)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object raw;
                if (!map.TryGetValue(f.Name, out raw) || raw == null) continue;
                object value;
                if (ConvertValue(raw, f.FieldType, f.GetValue(target), out value)) f.SetValue(target, value);
            }
            return target;
        }

        /// <summary>Turns a parsed JSON value into the field's type; false when they don't match.</summary>
        static bool ConvertValue(object raw, Type type, object existing, out object value)
        {
            value = null;
            if (raw == null) return false;
            if (type == typeof(string))
            {
                value = raw as string;
                return value != null;
            }
            if (type == typeof(bool))
            {
                if (!(raw is bool)) return false;
                value = raw;
                return true;
            }
            if (IsPrimitive(type) || type.IsEnum)
            {
                Number n = raw as Number;
                if (n == null) return false;
                if (type == typeof(float)) value = (float)n.AsDouble;
                else if (type == typeof(double)) value = n.AsDouble;
                else
                {
                    Type integral = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                    decimal whole;
                    if (!decimal.TryParse(n.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out whole)) return false;
                    value = System.Convert.ChangeType(decimal.Truncate(whole), integral, CultureInfo.InvariantCulture);
                    if (type.IsEnum) value = Enum.ToObject(type, value);
                }
                return true;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = raw as List<object>;
                if (items == null) return false;
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item;
                    if (!ConvertValue(items[i], element, null, out item)) item = element.IsValueType ? Activator.CreateInstance(element) : null;
                    if (type.IsArray) list[i] = item;
                    else list.Add(item);
                }
                value = list;
                return true;
            }
            Dictionary<string, object> map = raw as Dictionary<string, object>;
            if (map == null) return false;
            value = Populate(existing ?? CreateInstance(type), map);
            return true;
        }

        /// <summary>A JSON number, kept as text until the field's type is known.</summary>
        class Number
        {
            public string Text;
            public double AsDouble { get { return double.Parse(Text, NumberStyles.Float, CultureInfo.InvariantCulture); } }
        }

        /// <summary>Parses JSON into Dictionary, List, string, bool, Number and null.</summary>
        class Reader
        {
            readonly string s;
            int pos;

            public Reader(string json) { s = json; }

            public object ReadDocument()
            {
                object value = ReadValue();
                SkipSpace();
                if (pos < s.Length) Fail("The document root must not be followed by other values.");
                return value;
            }

            void Fail(string message)
            {
                throw new ArgumentException("JSON parse error: " + message);
            }

            void SkipSpace()
            {
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            }

            char Next()
            {
                SkipSpace();
                if (pos >= s.Length) Fail("Unexpected end of text.");
                return s[pos];
            }

            void Expect(char c)
            {
                if (Next() != c) Fail("Expected '" + c + "' at " + pos + ".");
                pos++;
            }

            object ReadValue()
            {
                char c = Next();
                if (c == '{')
                {
                    pos++;
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    if (Next() == '}') { pos++; return map; }
                    while (true)
                    {
                        if (Next() != '"') Fail("Missing a name for object member.");
                        string key = ReadString();
                        Expect(':');
                        map[key] = ReadValue();
                        if (Next() == ',') { pos++; continue; }
                        Expect('}');
                        return map;
                    }
                }
                if (c == '[')
                {
                    pos++;
                    List<object> list = new List<object>();
                    if (Next() == ']') { pos++; return list; }
                    while (true)
                    {
                        list.Add(ReadValue());
                        if (Next() == ',') { pos++; continue; }
                        Expect(']');
                        return list;
                    }
                }
                if (c == '"') return ReadString();
                if (Literal("true")) return true;
                if (Literal("false")) return false;
                if (Literal("null")) return null;
                // Any run of these characters is taken as a number, so text such as 1.2.3 passes
                // here. It fails only later: a FormatException from AsDouble for float fields, or
                // a skipped field for integers. Unity rejects it while parsing, with an
                // ArgumentException.
                int start = pos;
                while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0) pos++;
                if (pos == start) Fail("Invalid value at " + pos + ".");
                return new Number { Text = s.Substring(start, pos - start) };
            }

            bool Literal(string word)
            {
                if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0) return false;
                pos += word.Length;
                return true;
            }

            string ReadString()
            {
                pos++;
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (pos >= s.Length) Fail("Missing a closing quotation mark in string.");
                    char c = s[pos++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    if (pos >= s.Length) Fail("Invalid escape character in string.");
                    char e = s[pos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (pos + 4 > s.Length) Fail("Incorrect hex digit after \\u escape in string.");
                            sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            pos += 4;
                            break;
                        // Any other escaped character is kept as it stands, including ones JSON
                        // does not allow; Unity's parser rejects invalid escapes with an
                        // ArgumentException.
                        default: sb.Append(e); break;
                    }
                }
            }
        }

        #endregion
    }
}
