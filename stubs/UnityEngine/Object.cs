// Stand-in for Unity's Object: the base of scene objects and assets, with Instantiate and Destroy.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the whole tree of original under parent; references between the copied
        /// components are pointed at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<Component>();
            GameObject copy = CopyTree(source, map, copies);
            copy.transform.SetParent(parent);
            foreach (var component in copies)
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object obj && map.TryGetValue(obj, out var mapped)) field.SetValue(component, mapped);
                        else if (value is UnityEventBase) field.SetValue(component, System.Activator.CreateInstance(value.GetType()));
                    }
                }
                component.OnCopied();
            }
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> copies)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.CopyValues(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                var clone = component.CopyTo(copy);
                map[component] = clone;
                copies.Add(clone);
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map, copies).transform.SetParent(copy.transform);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.Destroy();
        }
    }
}
