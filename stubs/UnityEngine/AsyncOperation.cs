// Stand-in for Unity's AsyncOperation: a coroutine that yields it resumes once it is done.
namespace UnityEngine
{
    public abstract class AsyncOperation
    {
        public abstract bool isDone { get; }
    }
}
