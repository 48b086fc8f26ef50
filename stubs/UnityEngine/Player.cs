// Stand-in of the Unity player: a small frame loop and a plain console screen in place of the renderer.
// The host (the example, or a test) calls Begin, builds its scene, then Run or Step.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static List<GameObject> roots;
        internal static List<Component> toStart;
        internal static List<Coroutine> coroutines;
        internal static List<(MonoBehaviour behaviour, string method, double due)> invokes;
        internal static List<(UnityWebRequestAsyncOperation operation, Task sending)> requests;
        internal static Stopwatch clock;
        private static MainThreadContext _context;
        private static BlockingCollection<string> _input;
        private static string _shownScreen;
        private static bool _quit;

        static Player()
        {
            Begin();
        }

        /// <summary>
        /// What the console screen shows now: the visible texts, fields, bars and buttons.
        /// </summary>
        public static string Screen => Render();

        /// <summary>
        /// Starts a new player on this thread: an empty scene, and this thread as the main thread.
        /// </summary>
        public static void Begin()
        {
            roots = new List<GameObject>();
            toStart = new List<Component>();
            coroutines = new List<Coroutine>();
            invokes = new List<(MonoBehaviour, string, double)>();
            requests = new List<(UnityWebRequestAsyncOperation, Task)>();
            clock = Stopwatch.StartNew();
            _input = new BlockingCollection<string>();
            _shownScreen = null;
            _quit = false;
            _context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(_context);
        }

        /// <summary>
        /// Runs frames until Application.Quit, reading the user's lines from standard input.
        /// </summary>
        public static void Run()
        {
            BlockingCollection<string> input = _input;
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) input.Add(line);
                input.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (Step()) Thread.Sleep(10);
        }

        /// <summary>
        /// A line typed on the console: a visible button's name clicks it, Name=text fills a field.
        /// </summary>
        public static void Type(string line)
        {
            _input.Add(line);
        }

        /// <summary>
        /// Runs one frame; false once the application has quit.
        /// </summary>
        public static bool Step()
        {
            if (_quit) return false;

            if (_input.TryTake(out string line)) Act(line.Trim());
            else if (_input.IsCompleted) Application.Quit();

            foreach (Component component in toStart.Where(c => c.gameObject.activeInHierarchy).ToList())
            {
                toStart.Remove(component);
                if (!component.destroyed) component.SendMessage("Start");
            }

            double now = clock.Elapsed.TotalSeconds;
            foreach (var invoke in invokes.Where(i => i.due <= now).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.behaviour.destroyed) invoke.behaviour.SendMessage(invoke.method);
            }

            foreach (var request in requests.Where(r => r.sending.IsCompleted).ToList())
            {
                requests.Remove(request);
                request.operation.Finish();
            }

            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.Step()) coroutines.Remove(coroutine);
            }

            _context.RunPosted();

            string screen = Render();
            if (screen != _shownScreen)
            {
                _shownScreen = screen;
                Console.WriteLine("------------------------------");
                Console.Write(screen);
            }

            return !_quit;
        }

        internal static void Quit()
        {
            _quit = true;
        }

        // The next console line, waiting for it; null once the input has ended.
        internal static string ReadLine()
        {
            return _input.TryTake(out string line, Timeout.Infinite) ? line : null;
        }

        // Logs what a message, callback or coroutine throws, as Unity does, and lets the loop go on.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        private static void Act(string line)
        {
            List<Component> visible = Visible().ToList();
            Button button = visible.OfType<Button>().FirstOrDefault(b => b.gameObject.name == line);
            if (button != null)
            {
                button.onClick.Invoke();
                return;
            }

            int equals = line.IndexOf('=');
            InputField field = equals < 0 ? null
                : visible.OfType<InputField>().FirstOrDefault(f => f.gameObject.name == line.Substring(0, equals));
            if (field != null)
            {
                field.text = line.Substring(equals + 1);
                return;
            }

            Console.WriteLine("No visible button or field: " + line);
        }

        private static IEnumerable<Component> Visible()
        {
            foreach (GameObject root in roots.ToList())
            foreach (Component component in VisibleIn(root))
                yield return component;
        }

        private static IEnumerable<Component> VisibleIn(GameObject gameObject)
        {
            if (!gameObject.activeSelf) yield break;
            foreach (Component component in gameObject.components) yield return component;
            foreach (Transform child in gameObject.transform.children)
            foreach (Component component in VisibleIn(child.gameObject))
                yield return component;
        }

        private static string Render()
        {
            var screen = new StringBuilder();
            foreach (Component component in Visible())
            {
                string name = component.gameObject.name;
                switch (component)
                {
                    case Text text when !string.IsNullOrEmpty(text.text):
                        screen.AppendLine(text.text);
                        break;
                    case InputField field:
                        screen.AppendLine(name + "=" + field.text);
                        break;
                    case Image image:
                        screen.AppendLine(name + " " + (int) (image.fillAmount * 100) + "%");
                        break;
                    case Button _:
                        screen.AppendLine("[" + name + "]");
                        break;
                }
            }

            return screen.ToString();
        }

        // Brings awaits, WebClient events and other posted work back to the main thread, as Unity does.
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> _posted =
                new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                _posted.Enqueue((d, state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            internal void RunPosted()
            {
                for (int count = _posted.Count; count > 0 && _posted.TryDequeue(out var work); count--)
                {
                    Guard(() => work.callback(work.state));
                }
            }
        }
    }
}
