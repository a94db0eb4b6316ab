// Stand-in for Unity's Behaviour: a component that can be enabled; the player loop calls its
// Awake, Start and Update methods by name.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        internal bool awoken;
        internal bool started;

        internal override Component CopyTo(GameObject target)
        {
            var copy = (Behaviour)base.CopyTo(target);
            copy.awoken = copy.started = false;
            return copy;
        }
    }
}
