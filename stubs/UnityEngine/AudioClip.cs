// Stand-in for Unity's AudioClip: a placeholder with a name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
