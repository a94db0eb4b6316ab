// Stand-in for Unity's UnityException.
namespace UnityEngine
{
    public class UnityException : System.Exception
    {
    }
}
