// Stand-in for the Unity engine's prefab wiring: art and prefabs are not written, so each empty
// reference field of a new component gets a blank placeholder, as a prefab would have wired it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        private static Dictionary<string, int> layout;

        [ThreadStatic]
        private static HashSet<Type> filling;

        /// <summary>Array and list lengths by "Type.field", from Resources/PrefabLayout.</summary>
        private static Dictionary<string, int> Layout
        {
            get
            {
                if (layout == null)
                {
                    TextAsset asset = Resources.Load<TextAsset>("PrefabLayout");
                    layout = asset == null ? new Dictionary<string, int>() : JsonSerializer.Deserialize<Dictionary<string, int>>(asset.text);
                }
                return layout;
            }
        }

        internal static void Fill(Component component)
        {
            Type type = component.GetType();
            if (type.Assembly == typeof(Prefab).Assembly && type.Namespace == "UnityEngine")
            {
                return;
            }
            filling = filling ?? new HashSet<Type>();
            if (!filling.Add(type))
            {
                return;
            }
            try
            {
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && field.GetValue(component) == null)
                        {
                            FillField(component, field);
                        }
                    }
                }
            }
            finally
            {
                filling.Remove(type);
            }
        }

        private static void FillField(Component owner, FieldInfo field)
        {
            Type type = field.FieldType;
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element == null)
            {
                if (typeof(Object).IsAssignableFrom(type))
                {
                    field.SetValue(owner, Make(owner, type, field.Name));
                }
                return;
            }
            if (!typeof(Object).IsAssignableFrom(element))
            {
                return;
            }
            int length;
            Layout.TryGetValue(field.DeclaringType.Name + "." + field.Name, out length);
            IList items = type.IsArray ? (IList)Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < length; i++)
            {
                object item = Make(owner, element, field.Name + i);
                if (type.IsArray)
                {
                    items[i] = item;
                }
                else
                {
                    items.Add(item);
                }
            }
            field.SetValue(owner, items);
        }

        private static Object Make(Component owner, Type type, string name)
        {
            // The main camera and what it carries (a tk2dCamera) are wired to the scene's own.
            Component onCamera = Camera.main == null ? null : Camera.main.gameObject.GetComponent(type);
            if (onCamera != null)
            {
                return onCamera;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || filling.Contains(type))
                {
                    return null;
                }
                GameObject child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                return type == typeof(GameObject) ? (Object)child : child.AddComponent(type);
            }
            return type.IsAbstract ? null : (Object)Activator.CreateInstance(type);
        }
    }
}
