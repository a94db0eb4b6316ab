// Stand-in for Unity's UnityWebRequest: a real HTTP POST of the form (HttpClient honours the
// http_proxy setting).
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        static HttpClient client = new HttpClient();
        string url;
        WWWForm form;
        Task<HttpResponseMessage> request;

        public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest { url = url, form = form };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            return new UnityWebRequestAsyncOperation(request);
        }

        public bool isNetworkError => request.IsFaulted || request.IsCanceled;
        public bool isHttpError => !isNetworkError && !request.Result.IsSuccessStatusCode;
        public string error => isNetworkError ? request.Exception?.GetBaseException().Message ?? "canceled" : isHttpError ? "HTTP/1.1 " + (int)request.Result.StatusCode : null;

        public void Dispose()
        {
            if (request.IsCompletedSuccessfully) request.Result.Dispose();
        }
    }
}
