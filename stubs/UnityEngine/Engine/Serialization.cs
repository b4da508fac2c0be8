// Stands in for the Unity engine: its serializer's rules, as used by AddComponent defaults and Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's serialization rules: public fields and [SerializeField] non-public fields (base classes too), not static,
    /// readonly or [NonSerialized], of a serializable type: primitives, enums, strings, engine objects (by reference),
    /// engine value types, [Serializable] non-generic classes and structs (by value, as their declared type),
    /// and arrays or List&lt;T&gt; of those. A serialized string, array, list or class is never null.
    /// Engine value types of the UnityEngine namespace (Vector3, Color, AnimationCurve) are copied as they are.
    /// </summary>
    internal static class Serialization
    {
        /// <summary>
        /// Nested [Serializable] classes stop being filled or copied past this many levels here,
        /// while Unity's own serializer allows 10 levels, so deeper data comes out differently in
        /// this stub.
        /// </summary>
        private const int MaxDepth = 7;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] cached;
            if (s_Fields.TryGetValue(type, out cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType, true))
                    {
                        fields.Add(f);
                    }
                }
            }
            cached = fields.ToArray();
            s_Fields[type] = cached;
            return cached;
        }

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            }
            if (t.Namespace == "UnityEngine" && t.IsSerializable)
            {
                // Engine values (Vector3, Color, AnimationCurve, ...): copied as they are.
                return true;
            }
            return IsSerializableClass(t);
        }

        /// <summary>A [Serializable] class or struct the serializer copies field by field.</summary>
        private static bool IsSerializableClass(Type t)
        {
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !t.IsPrimitive && !t.IsEnum
                && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && !typeof(IDictionary).IsAssignableFrom(t)
                && t.Namespace != "UnityEngine"
                && !t.IsArray && !(t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        private static object NewInstance(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return FormatterServices.GetUninitializedObject(t);
        }

        #region Defaults

        /// <summary>Replaces null serialized strings, arrays, lists and classes with empty ones, as the serializer does.</summary>
        internal static void FillDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        private static void FillDefaults(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object value = f.GetValue(target);
                if (value != null)
                {
                    if (IsSerializableClass(f.FieldType) && !f.FieldType.IsValueType)
                    {
                        FillDefaults(value, depth + 1);
                    }
                    continue;
                }
                object filled = DefaultOf(f.FieldType, depth);
                if (filled != null)
                {
                    f.SetValue(target, filled);
                }
            }
        }

        private static object DefaultOf(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            if (IsSerializableClass(t) && !t.IsValueType && depth < MaxDepth)
            {
                object instance = NewInstance(t);
                FillDefaults(instance, depth + 1);
                return instance;
            }
            return null;
        }

        #endregion

        #region Copy

        /// <summary>Copies the serialized fields of source into target; engine objects found in map become their copies.</summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            CopyFields(source, target, map, 0);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
            }
        }

        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return DefaultOf(declared, depth);
            }
            Object engineObject = value as Object;
            if (engineObject != null || typeof(Object).IsAssignableFrom(declared))
            {
                Object copy;
                if (engineObject != null && map.TryGetValue(engineObject, out copy))
                {
                    return copy;
                }
                return engineObject;
            }
            if (declared.IsArray)
            {
                Array source = (Array)value;
                Type element = declared.GetElementType();
                Array result = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    result.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
                }
                return result;
            }
            if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = declared.GetGenericArguments()[0];
                IList result = (IList)Activator.CreateInstance(declared);
                foreach (object item in (IList)value)
                {
                    result.Add(CopyValue(item, element, map, depth));
                }
                return result;
            }
            if (IsSerializableClass(declared))
            {
                if (depth >= MaxDepth)
                {
                    return declared.IsValueType ? value : null;
                }
                object result = NewInstance(declared);
                CopyFields(value, result, map, depth + 1);
                return result;
            }
            // Values that are neither engine objects, collections nor [Serializable] classes are
            // returned unchanged. A class from the UnityEngine namespace, such as AnimationCurve,
            // therefore stays shared between the source and the copy in this stub, whereas Unity's
            // Instantiate gives the copy its own curve.
            return value;
        }

        #endregion
    }
}
