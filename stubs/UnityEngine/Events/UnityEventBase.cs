// Stand-in for Unity's UnityEventBase; a copied object starts with no listeners.
namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
    }
}
