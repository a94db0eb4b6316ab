// Stand-in for Unity's Component: a part attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject target)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            target.components.Add(copy);
            return copy;
        }

        /// <summary>Called on a copy made by Instantiate once its references are remapped.</summary>
        internal virtual void OnCopied() { }
    }
}
