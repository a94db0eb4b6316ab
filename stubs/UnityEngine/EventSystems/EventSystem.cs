// Stand-in for Unity's EventSystem: nothing is focused here, so a selection has no effect.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public void SetSelectedGameObject(GameObject selected) { }
    }
}
