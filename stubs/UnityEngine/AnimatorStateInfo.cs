// Stand-in for Unity's AnimatorStateInfo.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
