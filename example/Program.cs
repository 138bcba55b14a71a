using System;
using StandIn;

namespace Example
{
    /// <summary>
    /// Starts the game on the stand-in engine: builds the start scene, runs the player loop for a
    /// few seconds of game time (or until the game quits) and prints the log.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0]) : 3f;
            Host.SetScreen(1080, 1920);
            StartScene.Build();
            Host.Seconds(seconds);
            Console.WriteLine("---- {0:F1} s of game time, {1} log lines, {2} errors", Host.Now, Host.Logs.Count, Host.Errors.Count);
            return Host.Errors.Count == 0 ? 0 : 1;
        }
    }
}
