// Stand-in for Unity's Range attribute, an editor hint with no effect here.
namespace UnityEngine
{
    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
