// Stand-in for Unity's Canvas: a disabled canvas is not drawn, while its scripts go on running.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
