// Stand-in for the Unity engine's Instantiate: clones a hierarchy (or a lone object), re-points inner references, deep-copies serialized data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly HashSet<Type> coreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(ScriptableObject)
        };

        readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        public static Object Clone(Object original, Transform parent)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Cloner cloner = new Cloner();
            GameObject source = original is GameObject g ? g : original is Component c ? c.gameObjectValue : null;
            if (source == null)
            {
                Object copy = (Object)New(original.GetType());
                cloner.map[original] = copy;
                cloner.CopyFields(original, copy, original.GetType());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            string previousScene = Engine.creationScene;
            if (parent != null) Engine.creationScene = parent.root.gameObject.sceneName;
            GameObject clone;
            try { clone = cloner.CloneTree(source, null); }
            finally { Engine.creationScene = previousScene; }
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.parentTransform = parent;
                parent.children.Add(clone.transform);
            }
            foreach (KeyValuePair<Object, Object> pair in cloner.map)
                if (pair.Key is Component from)
                {
                    if (from is Transform t) ((Transform)pair.Value).CopyLocalFrom(t);
                    if (from is Behaviour b) ((Behaviour)pair.Value).enabledValue = b.enabledValue;
                    cloner.CopyFields(from, pair.Value, from.GetType());
                }
            if (parent == null)
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            Engine.RefreshActivation(clone);
            return cloner.map[original];
        }

        // Creates the objects and components of the tree, silent until RefreshActivation wakes them.
        GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject go = new GameObject(source.name, false);
            go.activeSelfValue = source.activeSelfValue;
            go.layer = source.layer;
            go.tag = source.tag;
            go.isStatic = source.isStatic;
            if (source.transformComponent.GetType() != typeof(Transform)) Engine.AddComponent(go, source.transformComponent.GetType());
            map[source] = go;
            map[source.transformComponent] = go.transformComponent;
            if (parent != null)
            {
                go.transformComponent.parentTransform = parent;
                parent.children.Add(go.transformComponent);
            }
            foreach (Component c in source.components)
            {
                if (c.isDestroyed || c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transformComponent.children) CloneTree(child.gameObjectValue, go.transformComponent);
            return go;
        }

        static object New(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsEngineType(Type t) { return t.Assembly == engineAssembly; }

        static bool IsFresh(Type t)
        {
            // Delegate fields and UnityEngine.Events types are never copied, so a clone keeps
            // whatever its constructor gave them. Unity instead copies a UnityEvent's persistent
            // listeners into the clone.
            return typeof(Delegate).IsAssignableFrom(t) || (IsEngineType(t) && t.Namespace == "UnityEngine.Events");
        }

        // Copies what the engine would carry over: for game types the serialized fields, for the engine's own types all their state.
        void CopyFields(object from, object to, Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool engineType = IsEngineType(t);
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsLiteral || IsFresh(field.FieldType)) continue;
                    if (!engineType && !IsSerialized(field)) continue;
                    if (field.IsInitOnly && !engineType) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), engineType));
                }
            }
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(field.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (IsFresh(t) || t.IsInterface || t.IsAbstract || t.Assembly == typeof(object).Assembly) return false;
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        object CopyValue(object value, bool engineType)
        {
            // A null field stays null in the copy. Unity's serializer instead gives a null field
            // of a Serializable class type a new default instance.
            if (value == null) return null;
            Object asObject = value as Object;
            if (!ReferenceEquals(asObject, null))
            {
                Object mapped;
                return map.TryGetValue(asObject, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || typeof(Delegate).IsAssignableFrom(t)) return value;
            object existing;
            // Reference objects already copied during this clone are reused, so two fields sharing
            // one serializable instance still share one copy. Unity's serializer, without
            // SerializeReference, gives each field its own separate copy.
            if (!t.IsValueType && copies.TryGetValue(value, out existing)) return existing;
            if (value is Array array)
            {
                Array arrayCopy = Array.CreateInstance(t.GetElementType(), array.Length);
                copies[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), engineType), i);
                return arrayCopy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(t);
                copies[value] = listCopy;
                foreach (object item in list) listCopy.Add(CopyValue(item, engineType));
                return listCopy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(t);
                copies[value] = dictionaryCopy;
                foreach (DictionaryEntry entry in dictionary) dictionaryCopy[CopyValue(entry.Key, engineType)] = CopyValue(entry.Value, engineType);
                return dictionaryCopy;
            }
            if (t.Assembly == typeof(object).Assembly) return value;
            if (!IsEngineType(t) && !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            if (t.IsValueType)
            {
                if (IsEngineType(t)) return value;
                object boxed = value;
                CopyFields(value, boxed, t);
                return boxed;
            }
            // The copy takes the value's runtime type. Unity's serializer, without
            // SerializeReference, stores by the field's declared type, so a subclass instance
            // would come back as the base class there.
            object copy = New(t);
            copies[value] = copy;
            CopyFields(value, copy, t);
            return copy;
        }
    }
}
