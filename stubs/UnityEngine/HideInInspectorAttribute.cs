// Stand-in for Unity's HideInInspector attribute, an editor hint with no effect here.
namespace UnityEngine
{
    public class HideInInspectorAttribute : System.Attribute
    {
        public HideInInspectorAttribute() { }
    }
}
