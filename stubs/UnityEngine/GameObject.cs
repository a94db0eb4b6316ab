// Stand-in for Unity's GameObject: a named node of the scene with its components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            PlayerLoop.roots.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            if (transform is T t) return t;
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void Destroy()
        {
            destroyed = true;
            transform.SetParent(null);
            PlayerLoop.roots.Remove(this);
        }
    }
}
