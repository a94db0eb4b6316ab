// Stand-in for the feedback site, run as a program: dotnet run -- PORT [FILE]; stops on Ctrl+C.
using System;
using System.Threading;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out int port) || port < 1 || port > 65535)
        {
            Console.Error.WriteLine("Usage: FeedbackServer PORT [FILE]   (FILE defaults to feedback-letters.txt)");
            return 2;
        }
        string file = args.Length > 1 ? args[1] : "feedback-letters.txt";
        var server = new FeedbackServer();
        server.Start(port, file);
        Console.WriteLine("Feedback server on http://*:" + port + "/api/letters/feedback, letters to " + file);
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop.Set();
        };
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
        stop.Wait();
        server.Stop();
        return 0;
    }
}
