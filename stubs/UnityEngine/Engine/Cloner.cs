// Stands in for the Unity engine: Object.Instantiate.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Copies an object. A GameObject or component is copied with its whole hierarchy below it: every object, every
    /// component and their serialized fields, references into the copied hierarchy pointing at the copies. The copy is a
    /// root of the loaded scene and wakes (Awake, OnEnable) once it is complete.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            if (go == null && original is Component)
            {
                go = ((Component)original).gameObject;
            }
            if (go == null)
            {
                return CopyPlain(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = null;
            Engine.Build(() =>
            {
                copy = CopyTree(go, null, map, sources);
                copy.name = go.name + "(Clone)";
                foreach (Component source in sources)
                {
                    Component target = (Component)map[source];
                    Serialization.CopyFields(source, target, map);
                    Serialization.FillDefaults(target);
                }
                Transform t = copy.transform;
                t.position = position.HasValue ? position.Value : go.transform.position;
                t.rotation = rotation.HasValue ? rotation.Value : go.transform.rotation;
                foreach (Component source in sources)
                {
                    if (!(source is Transform))
                    {
                        Engine.AttachComponent(((Component)map[source]).gameObject, (Component)map[source]);
                    }
                }
            });
            return map[original];
        }

        /// <summary>Makes the objects and empty components of the hierarchy, recording original → copy.</summary>
        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            Transform sourceTransform = source.transform;
            Transform transform = sourceTransform is RectTransform ? new RectTransform() : new Transform();
            GameObject copy = new GameObject(source.name, transform);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (parent != null)
            {
                Engine.AttachRaw(transform, parent);
            }
            map[source] = copy;
            map[sourceTransform] = transform;
            sources.Add(sourceTransform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component target = (Component)Activator.CreateInstance(c.GetType(), true);
                target.m_GameObject = copy;
                map[c] = target;
                sources.Add(c);
            }
            foreach (Transform child in sourceTransform.m_Children)
            {
                CopyTree(child.gameObject, transform, map, sources);
            }
            return copy;
        }

        /// <summary>A copy of an asset that isn't in the hierarchy (ScriptableObject, Material, ...).</summary>
        private static Object CopyPlain(Object original)
        {
            Type type = original.GetType();
            Object copy = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (Object)Activator.CreateInstance(type, true)
                : (Object)FormatterServices.GetUninitializedObject(type);
            Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
            Serialization.FillDefaults(copy);
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
