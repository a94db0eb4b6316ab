// Stand-in for Unity's Sprite: a placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
