// Stand-in for Unity's TextArea attribute, an editor hint with no effect here.
namespace UnityEngine
{
    public class TextAreaAttribute : System.Attribute
    {
        public TextAreaAttribute() { }
    }
}
