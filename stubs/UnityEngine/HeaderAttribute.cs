// Stand-in for Unity's Header attribute, an editor hint with no effect here.
namespace UnityEngine
{
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
