// Stand-in for Unity's UI InputField: the host types its text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";

        public void ActivateInputField() { }
    }
}
