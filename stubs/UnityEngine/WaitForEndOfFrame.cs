// Stand-in for Unity's WaitForEndOfFrame: a coroutine resumes after this frame's updates.
namespace UnityEngine
{
    public class WaitForEndOfFrame
    {
    }
}
