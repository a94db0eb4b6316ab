// Stand-in for Unity's UI Dropdown: the index of the chosen option.
namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public int value { get; set; }
    }
}
