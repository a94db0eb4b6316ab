// Stand-in for Unity's UI Toggle: turning one on turns the others of its group off.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        bool _isOn;
        ToggleGroup _group;
        public UnityEvent<bool> onValueChanged { get; private set; } = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => _group;
            set
            {
                _group?.toggles.Remove(this);
                _group = value;
                _group?.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (value && _group != null) _group.toggles.ForEach(t => { if (t != this) t.isOn = false; });
                onValueChanged.Invoke(value);
            }
        }
    }
}
