// Stand-in for Unity's UnityWebRequestAsyncOperation: done when the request has an answer.
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        Task request;

        internal UnityWebRequestAsyncOperation(Task request)
        {
            this.request = request;
        }

        public override bool isDone => request.IsCompleted;
    }
}
