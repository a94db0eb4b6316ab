// Stand-in for Unity's UI Button.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();
    }
}
