// Stand-in for Unity's UI Selectable: a control that can be pressed while interactable.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
