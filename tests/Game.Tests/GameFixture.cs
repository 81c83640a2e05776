using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using Newtonsoft.Json.Linq;
using prefabs;
using RSG;
using scene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The server stand-in (stubs/server's server.js run from a temp copy of it and its data/, plus the tests' own action
    // data) on the port of BACKEND_URL, then the program started as the player starts it, run until the game is ready.
    // Once a process (the game's statics start once): the first test class's fixture starts both, the others share them;
    // the server ends with the process.
    public sealed class GameFixture
    {
        // an action answered with a server event (not in stubs/server/data: written into the temp copy)
        public const string EventAction = "reportTutorialFinished";

        /// <summary>
        /// A new folder per process, deleted by Stop.
        /// </summary>
        static readonly string dir = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
        static readonly StringBuilder log = new StringBuilder();
        static Process server;

        // A free port on 127.0.0.1, for TestSetup: BACKEND_URL must be set before the game first reads Request.BASE_URL.
        public static string FreeUrl()
        {
            // Port 0 lets the system pick a free port; the listener stops at once so the server
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        // The repo's folder: the nearest above the tests' base directory (or, built elsewhere, this source file) holding stubs/server.
        static string Root([CallerFilePath] string source = "")
        {
            foreach (var start in new[] { AppContext.BaseDirectory, source })
                for (var dir = Path.GetDirectoryName(start); dir != null; dir = Path.GetDirectoryName(dir))
                    if (File.Exists(Path.Combine(dir, "stubs", "server", "server.js"))) return dir;
            throw new DirectoryNotFoundException("no stubs/server above " + AppContext.BaseDirectory + " or " + source);
        }

        public GameFixture()
        {
            if (server != null) return;
            var source = Path.Combine(Root(), "stubs", "server");
            // npm ci runs only where node_modules is missing, waiting up to 5 minutes.
            if (!Directory.Exists(Path.Combine(source, "node_modules")))
                using (var npm = Process.Start(new ProcessStartInfo("npm", "ci") { WorkingDirectory = source }))
                    if (!npm.WaitForExit(300_000) || npm.ExitCode != 0) throw new InvalidOperationException("npm ci failed in " + source);
            foreach (var file in Directory.GetFiles(Path.Combine(source, "data"), "*", SearchOption.AllDirectories))
            {
                // Relative paths keep data/'s subfolders, such as actions/.
                var copy = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.Copy(Path.Combine(source, "server.js"), Path.Combine(dir, "server.js"));
            // Written only into the copy, so stubs/server/data stays as it is.
            File.WriteAllText(Path.Combine(dir, "data", "actions", EventAction + ".json"), "{\"events\": [{\"$type\": \"rankUpEvent\", \"newRank\": 2}]}");

            var port = Request.BASE_URL.Port;
            var start = new ProcessStartInfo("node", "server.js") { WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["PORT"] = port.ToString();
            // The copy has no node_modules, so node finds the packages in the source's.
            start.Environment["NODE_PATH"] = Path.Combine(source, "node_modules");
            server = Process.Start(start);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Stop();
            try
            {
                // The handlers run on other threads, hence the lock; the log goes into the timeout
                // and exit messages.
                server.OutputDataReceived += (_, e) => { lock (log) log.AppendLine(e.Data); };
                server.ErrorDataReceived += (_, e) => { lock (log) log.AppendLine(e.Data); };
                // Reading both streams keeps the server from blocking on a full pipe.
                server.BeginOutputReadLine();
                server.BeginErrorReadLine();
                Until(() => Listens(port), "the server to listen on " + port);

                Assembly.Load("Player").GetType("Scenes", true).GetMethod("Register").Invoke(null, null);
                Until(() => App.readyPromise.CurState == PromiseState.Resolved, "the game to start");
            }
            catch
            {
                // A failed start kills the server and deletes the folder before the exception goes
                // on.
                Stop();
                throw;
            }
        }

        bool Listens(int port)
        {
            // Fails at once with the server's output instead of waiting out the timeout.
            if (server.HasExited) throw new InvalidOperationException("the server stand-in ended:\n" + log);
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        // A file of the server's data (its temp copy), e.g. "models.json".
        public JObject Data(string path) => JObject.Parse(File.ReadAllText(Path.Combine(dir, "data", path)));

        // Makes the server answer the action with answer (data/actions/<action>.json of its temp copy; null: with {}).
        public void Answer(string action, JObject answer)
        {
            var file = Path.Combine(dir, "data", "actions", action + ".json");
            if (answer == null) File.Delete(file);
            else File.WriteAllText(file, answer.ToString());
        }

        // Runs act, then frames until the requests are answered and the server wrote a probe sent after them; meanwhile no
        // exception may be logged (the engine's Debug writes them to standard error) nor a client error reported to the server.
        // Returns what the game wrote to standard output.
        public string WithoutErrors(Action act)
        {
            StringWriter errors = new StringWriter(), output = new StringWriter();
            // Kept so finally restores the console even if act throws.
            var (error, console) = (Console.Error, Console.Out);
            // Only what the server writes from here on is searched for reportClientError.
            var mark = ServerLog().Length;
            Console.SetError(errors);
            // Synchronized, as the game may write from the socket's threads.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                act();
                var frames = 0;
                var connection = typeof(SocketConnection).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var waiting = (IDictionary)typeof(SocketConnection).GetField("_waitingRequests", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connection);
                // At least 30 frames pass first, so requests sent a few frames after act are
                // waited for too.
                Until(() => ++frames > 30 && waiting.Count == 0, "the requests to be answered");
                // Negative and new each call (-1001, -1002, …), so a probe's log line can't be an
                // earlier one's.
                var probe = -1000 - Interlocked.Increment(ref probes);
                Run(new GetUser(probe));
                Until(() => ServerLog().Contains("getUser {\"userID\":\"" + probe + "\"}"), "the server to write the probe");
            }
            finally
            {
                Console.SetError(error);
                Console.SetOut(console);
            }
            // Any "Exception" written meanwhile fails the test, with all that was written.
            Assert.False(errors.ToString().Contains("Exception"), errors.ToString());
            Assert.DoesNotContain("reportClientError", ServerLog().Substring(mark));
            return output.ToString();
        }

        static int probes;

        // Gives the client the models patched (each patch's fields over the served model's, one version newer than the client's),
        // as an action's answer carries the models it changed; an empty patch gives the served model again.
        public void GiveModels(JObject patches)
        {
            foreach (var (name, patch) in patches)
            {
                var held = typeof(drataVio.models.Models).GetProperty(name).GetValue(null);
                // One above the client's version, so the client takes the patch as newer.
                patch["version"] = (int)held.GetType().GetField("version").GetValue(held) + 1;
            }
            // markNewsRead only carries the models; its answer file is removed afterwards so later
            // calls get {}.
            Answer("markNewsRead", new JObject { ["models"] = patches });
            Run(new MarkNewsRead());
            Answer("markNewsRead", null);
        }

        // How many requests of the action the server received so far.
        public int Received(string action) => Regex.Matches(ServerLog(), "^httpRequest [A-Z]+ " + action + " ", RegexOptions.Multiline).Count;

        // The active components of the type, as the player finds them.
        public static UnityEngine.Object[] Active(Type type) =>
            (UnityEngine.Object[])typeof(UnityEngine.Object).GetMethod(nameof(UnityEngine.Object.FindObjectsOfType), Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);

        // Runs the player's commands (its Program.Do, see the README), "; " between them, each once the component it names is
        // active (unless the method is static) and followed by that many frames: call TYPE[#N].METHOD[<TYPE>] ARGS, set
        // TYPE[#N].FIELD[.FIELD…] VALUE, key NAME.
        public void Steps(string steps, int frames = 30)
        {
            foreach (var step in steps.Split("; "))
            {
                if (!step.StartsWith("key "))
                {
                    // Parse gives the type, the index after #, and the member.
                    var (type, n, member, _) = ((Type, int, string, Type))Player("Parse", step.Split(' ')[1]);
                    // A static method needs no active component; otherwise Find waits up to 10 s
                    // for the n-th.
                    if (!type.GetMethods().Any(m => m.Name == member && m.IsStatic)) Find(type, n);
                }
                Player("Do", step);
                var run = 0;
                // done is checked before each frame, so exactly frames frames run.
                Until(() => ++run > frames, "frames after " + step);
            }
        }

        static object Player(string method, string argument) =>
            Assembly.Load("Player").GetType("Program", true).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { argument });

        // The n-th (from 0) active component of the type, once there is one.
        public UnityEngine.Object Find(Type type, int n)
        {
            UnityEngine.Object[] all = null;
            // all keeps the array that passed the check, so the n-th is the one counted.
            Until(() => (all = Active(type)).Length > n, type.Name + " #" + n + " to show", 10);
            return all[n];
        }

        // The game's own ways on: the fullscreen page hidden, the feedbacks (the queued ones too) shown and tapped on until none
        // is left.
        public void EndFeedbacks()
        {
            var showing = typeof(FeedbackController).GetField("_isShowing", BindingFlags.NonPublic | BindingFlags.Instance);
            // One move per frame: the fullscreen page first, then the shown feedback, then a
            // queued one; done only when Show leaves none showing.
            Until(() =>
            {
                if (Fullscreen.IsVisible()) Fullscreen.Hide();
                else if ((bool)showing.GetValue(App.instance.feedback)) Feedback.Next();
                else
                {
                    Feedback.Show();
                    return !(bool)showing.GetValue(App.instance.feedback);
                }
                return false;
            }, "the pages and feedbacks to end", 10);
        }

        // The game's own ways back to the start: the dialogs confirmed, the fullscreen page and the window closed, the map
        // zoomed out (as a touch beside its sectors does), the town in view under the main HUD.
        public void BackToTown()
        {
            Until(() =>
            {
                // One dialog confirmed per pass, each followed by 30 frames.
                if (Active(typeof(Dialog)).Length == 0) return true;
                Steps("set Dialog.btn1 click");
                return false;
            }, "the dialogs to close");
            if (Fullscreen.IsVisible()) Fullscreen.Hide();
            if (Window.IsVisible()) Window.Hide();
            var gc = GameController.instance;
            var transitioning = typeof(GameController).GetField("_transitionIsRunning", BindingFlags.NonPublic | BindingFlags.Instance);
            Until(() =>
            {
                // Nothing is moved while a transition runs.
                if ((bool)transitioning.GetValue(gc)) return false;
                // One move per frame: the map zoomed out, then left, then the views stepped back
                // until the town's HUD shows.
                var zoomedOut = gc._stateHistory.Any(s => s is drataVio.map.MapState.Default);
                if (gc.map.IsActive() && !zoomedOut) scene.transitions.Transitions.PanReplace(new drataVio.map.MapState.Default());
                else if (gc.map.IsActive() || !zoomedOut && gc._stateHistory.Count == 2) gc.ToggleMap();
                else if (gc._stateHistory.Count > 2) gc.ViewBackInstant();
                else return gc.town.IsActive() && scene.ui.UiController.headUpDisplay.main.gameObject.activeSelf;
                return false;
            }, "the town's HUD", 10);
        }

        static string ServerLog()
        {
            lock (log) return log.ToString();
        }

        // Runs frames (1/60 s each, the socket's threads given time between them) until done holds.
        public void Until(Func<bool> done, string what, double seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            // A condition already true runs no frame.
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    lock (log) throw new TimeoutException("waited " + seconds + " s for " + what + "; the server wrote:\n" + log);
                EngineLoop.RunFrame(1 / 60f);
                Thread.Sleep(2);
            }
        }

        // Runs the action as the game's code does and returns its result once it succeeded.
        public T Run<T>(AbstractAction<T> action) where T : AResult
        {
            T result = null;
            bool succeeded = false, failed = false;
            // The error callback ends the wait too, so a failure is reported by the action's name
            // rather than as a timeout.
            action.Run(r => { result = r; succeeded = true; }, r => failed = true);
            Until(() => succeeded || failed, action.GetName() + "'s answer");
            Assert.False(failed, action.GetName() + " answered with an error");
            return result;
        }

        static void Stop()
        {
            // Kill(true) ends node's child processes too.
            if (!server.HasExited) server.Kill(true);
            server.WaitForExit();
            // Files still held are left behind.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
