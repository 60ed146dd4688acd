// The host's part, Unity's player: starts the game at its first scene, runs the player loop in real
// time, prints what the screen shows when it changes and takes typed commands as the touch screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();

        public static int Main(string[] args)
        {
            UnityEngine.Debug.echo = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
            Boot.Register();
            SceneManager.LoadScene(0);

            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Enqueue(line);
                commands.Enqueue("quit");
            }) { IsBackground = true };
            input.Start();

            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0, nextShow = 0;
            string pendingClick = null;
            string pendingHold = null;
            double holdSeconds = 0;
            double moveUntil = -1;
            double clickGiveUp = 0;
            string shown = null;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                // Each frame's delta is the real time since the last frame, held between 0.001 and
                // 0.1 seconds, so a 2-second stall advances the game by only 0.1 seconds. Unity's
                // player caps deltaTime at Time.maximumDeltaTime, which is a third of a second by
                // default, and sets no lower bound.
                PlayerLoop.Frame((float)Math.Min(0.1, Math.Max(0.001, now - last)));
                last = now;
                if (Application.isQuitting) { Console.WriteLine(ScreenPrinter.Describe()); Console.WriteLine("(the game quit)"); return 0; }

                if (now >= nextShow)
                {
                    nextShow = now + 0.25;
                    var screen = ScreenPrinter.Describe();
                    if (screen != shown) { shown = screen; Console.WriteLine(screen); }
                }

                if (moveUntil >= 0 && now >= moveUntil) { Boot.Move(0f, 0f); moveUntil = -1; }

                if (pendingClick != null)
                {
                    if (Touchscreen.Click(pendingClick)) pendingClick = null;
                    else if (now > clickGiveUp) { Console.WriteLine("! nothing to click named " + pendingClick); pendingClick = null; }
                }
                else if (pendingHold != null)
                {
                    if (Touchscreen.Press(pendingHold)) { waitUntil = now + holdSeconds; pendingHold = null; }
                    else if (now > clickGiveUp) { Console.WriteLine("! nothing to hold named " + pendingHold); pendingHold = null; }
                }
                else if (now >= waitUntil)
                {
                    Touchscreen.Release();
                    string line;
                    if (commands.TryDequeue(out line))
                    {
                        line = line.Trim();
                        Console.WriteLine("> " + line);
                        var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                        string verb = parts.Length > 0 ? parts[0] : "";
                        if (verb == "quit") { Application.Quit(); return 0; }
                        if (verb == "show") Console.WriteLine(ScreenPrinter.Describe());
                        else if (verb == "wait" && parts.Length > 1)
                            waitUntil = now + double.Parse(parts[1], CultureInfo.InvariantCulture);
                        else if (verb == "click" && parts.Length > 1)
                        {
                            pendingClick = line.Substring(6).Trim();
                            clickGiveUp = now + 10;
                        }
                        else if (verb == "type" && parts.Length > 1)
                        {
                            if (!Touchscreen.Type(parts[1], parts.Length > 2 ? parts[2] : "")) Console.WriteLine("! no input field named " + parts[1]);
                        }
                        else if (verb == "hold" && parts.Length > 2)
                        {
                            pendingHold = parts[1];
                            holdSeconds = double.Parse(parts[2], CultureInfo.InvariantCulture);
                            clickGiveUp = now + 10;
                        }
                        else if (verb == "push" && parts.Length > 1) Boot.DeliverPush(line.Substring(5).Trim());
                        else if (verb == "move")
                        {
                            var m = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            float x, y;
                            double seconds;
                            if (m.Length == 4 && float.TryParse(m[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                                && float.TryParse(m[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                                && double.TryParse(m[3], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                            {
                                Boot.Move(x, y);
                                waitUntil = moveUntil = now + seconds;
                            }
                            else Console.WriteLine("! move X Y SECONDS: holds the move stick at X (east) Y (north), -1 to 1");
                        }
                        else if (verb.Length > 0) Console.WriteLine("! commands: click NAME, hold NAME SECONDS, type NAME TEXT, wait SECONDS, move X Y SECONDS, push TEXT, push battle ID, show, quit");
                    }
                }
                Thread.Sleep(15);
            }
        }
    }
}
