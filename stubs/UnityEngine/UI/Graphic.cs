// Stand-in for Unity's UI Graphic: something drawn with a colour.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
