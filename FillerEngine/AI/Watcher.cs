/*
 * Times labelled stages: each Tick records the milliseconds since the previous Tick, or since
 * construction, then restarts the clock, and Result lists every entry in tick order.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace FillerEngine.AI
{
    /// <summary>
    /// Stopwatch that records the time since the previous tick under each label.
    /// </summary>
    public class Watcher
    {
        private Stopwatch stopwatch = Stopwatch.StartNew();
        private List<KeyValuePair<string, double>> ticks = new List<KeyValuePair<string, double>>();

        public void Tick(string label)
        {
            ticks.Add(new KeyValuePair<string, double>(label, stopwatch.Elapsed.TotalMilliseconds));
            stopwatch.Restart();
        }

        public string Result(bool multiline)
        {
            // Ticks ("load", 12.34) and ("solve", 3) give "load: 12.3ms, solve: 3.0ms" when not
            // multiline.
            return string.Join(multiline ? "\n" : ", ", ticks.Select(s => $"{s.Key}: {s.Value:0.0}ms"));
        }
    }
}
