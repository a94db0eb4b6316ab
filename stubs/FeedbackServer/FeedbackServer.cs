// Stand-in for the feedback site: takes the letters posted to /api/letters/feedback into a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Answers POST /api/letters/feedback (a form of source, topic, message and email): each letter is
/// appended to a file and printed; an empty or missing message gets 400, other paths 404.
/// </summary>
public class FeedbackServer
{
    const string LetterPath = "/api/letters/feedback";
    readonly object fileGate = new object();
    HttpListener listener;
    string file;

    /// <summary>
    /// Listens on http://*:port/ (any Host, so requests sent through it as a proxy arrive too);
    /// requests from other machines are refused.
    /// </summary>
    public void Start(int port, string file)
    {
        this.file = file;
        listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Task.Run(() => Accept(listener));
    }

    public void Stop()
    {
        listener?.Close();
        listener = null;
    }

    async Task Accept(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await l.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;   // stopped
            }
            _ = Task.Run(() => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        try
        {
            if (!IPAddress.IsLoopback(request.RemoteEndPoint.Address))
                Answer(context, 403, "Local use only");
            else if (request.Url.AbsolutePath != LetterPath)
                Answer(context, 404, "Not found");
            else if (request.HttpMethod != "POST")
                Answer(context, 405, "Use POST");
            else
                Receive(context);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("Feedback request failed: " + e.Message);
            try
            {
                Answer(context, 500, "Server error");
            }
            catch (Exception)
            {
                // The client is gone.
            }
        }
    }

    void Receive(HttpListenerContext context)
    {
        string body;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        var form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            form[key] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
        }
        string Field(string name) => form.TryGetValue(name, out string value) ? value : "";
        if (Field("message") == "")
        {
            Answer(context, 400, "The message is empty");
            return;
        }
        string letter = "=== Letter " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + " UTC\n"
            + "Source: " + Field("source") + "\n"
            + "Topic: " + Field("topic") + "\n"
            + "Email: " + Field("email") + "\n"
            + "Message:\n" + Field("message") + "\n\n";
        lock (fileGate)
        {
            File.AppendAllText(file, letter);
            Console.Write(letter);
        }
        Answer(context, 200, "Letter received");
    }

    static void Answer(HttpListenerContext context, int status, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text + "\n");
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }
}
