// The host's stand-in for what a scene file holds: fills the empty references of components as
// the engine's inspector would, each with a blank placeholder.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Inspector
    {
        /// <summary>
        /// Gives every null UnityEngine reference field of the component a placeholder: a child
        /// object carrying the component (filled the same way when it is a game UI component), a
        /// child object, or a blank asset.
        /// </summary>
        public static void Fill(Component component)
        {
            foreach (FieldInfo field in Fields(component.GetType()))
            {
                Type type = field.FieldType;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract || field.GetValue(component) != null)
                {
                    SerializedField(component, field);
                    continue;
                }
                if (type == typeof(GameObject))
                {
                    field.SetValue(component, Scenes.Child(component.gameObject, field.Name));
                }
                else if (typeof(Component).IsAssignableFrom(type) && (type.Assembly == typeof(Component).Assembly || IsGameUI(type)))
                {
                    Component child = Scenes.Child(component.gameObject, field.Name).AddComponent(type);
                    if (child is UnityEngine.UI.Selectable)
                    {
                        // A button or toggle draws itself with an image on its own object.
                        child.gameObject.AddComponent<UnityEngine.UI.Image>();
                    }
                    field.SetValue(component, child);
                    if (IsGameUI(type))
                    {
                        Fill(child);
                    }
                }
                else if (!typeof(Component).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
                    asset.name = field.Name;
                    field.SetValue(component, asset);
                }
            }
        }

        /// <summary>
        /// The engine's serializer never leaves a [Serializable] class field, an array or a list
        /// null: the first gets a new instance, filled the same way, the others an empty one.
        /// </summary>
        public static T Serialized<T>(T data)
        {
            foreach (FieldInfo field in Fields(data.GetType()))
            {
                SerializedField(data, field);
            }
            return data;
        }

        static void SerializedField(object data, FieldInfo field)
        {
            Type type = field.FieldType;
            if (field.GetValue(data) != null || typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
            {
                return;
            }
            if (type.IsArray)
            {
                field.SetValue(data, Array.CreateInstance(type.GetElementType(), 0));
            }
            else if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                || (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly))
            {
                field.SetValue(data, Serialized(Activator.CreateInstance(type)));
            }
        }

        /// <summary>
        /// The fields the inspector shows: public ones and [SerializeField] private ones, up the class chain.
        /// </summary>
        static System.Collections.Generic.IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(HideInInspector), false))
                    {
                        yield return field;
                    }
                }
            }
        }

        static bool IsGameUI(Type type)
        {
            return type.Namespace == "GameUI" || type.Namespace == "States";
        }
    }
}
