// Stand-in for the platform's app host: launches the app on one UI thread, runs the continuations of
// its async handlers there, and shows the current page as text and takes commands for it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Windows.ApplicationModel;
using Windows.Graphics.Display;
using Windows.UI.Popups;
using Windows.UI.Xaml.Controls;

namespace Windows.UI.Xaml
{
    public static class TextHost
    {
        private static UiContext context = new UiContext();

        internal static MessageDialog Dialog;

        /// <summary>
        /// Creates the app through the callback and launches it with the arguments; returns the screen.
        /// </summary>
        public static string Launch(ApplicationInitializationCallback callback, string arguments)
        {
            Window.Current = new Window();
            Dialog = null;
            context = new UiContext();
            Do(() =>
            {
                callback(new ApplicationInitializationCallbackParams());
                Application.Current.Launch(arguments);
            });
            return Screen();
        }

        /// <summary>
        /// Runs one command line (click, type, select, date) and returns the screen, or one line when
        /// the command or the name is unknown.
        /// </summary>
        public static string Run(string line)
        {
            string error = null;
            Do(() => error = Execute(line.Trim(), line.Trim().Split(' ', 3)));
            return error ?? Screen();
        }

        /// <summary>
        /// Raises Suspending as the platform does when the app is closed.
        /// </summary>
        public static string Suspend()
        {
            var e = new SuspendingEventArgs();
            Do(() => Application.Current.Suspend(e));
            return "Suspended: " + e.SuspendingOperation.Completed + " of " + e.SuspendingOperation.Taken + " deferrals completed.";
        }

        private static string Execute(string line, string[] words)
        {
            string argument = words.Length > 2 ? words[2] : "";
            if (Dialog != null)
            {
                var command = Dialog.Commands.FirstOrDefault(c => words[0] == "click" && line.Substring(5).Trim() == c.Label);
                if (command == null)
                {
                    return "Unknown command or name while the dialog is open: " + line;
                }
                Dialog.Choose(command);
                return null;
            }
            var control = Tree(Window.Current.Content).OfType<FrameworkElement>().FirstOrDefault(e => words.Length > 1 && e.Name == words[1]);
            switch (words[0])
            {
                case "click" when control is ButtonBase button:
                    button.OnClick();
                    return null;
                case "type" when control is TextBox box:
                    box.Text = argument;
                    return null;
                case "select" when control is ComboBox combo && int.TryParse(argument, out int index):
                    combo.SelectedIndex = index;
                    return null;
                case "date" when control is DatePicker picker && DateTime.TryParse(argument, out DateTime date):
                    picker.Date = new DateTimeOffset(date);
                    return null;
            }
            return "Unknown command or name: " + line;
        }

        /// <summary>
        /// The visible elements under an element, itself first, in XAML order.
        /// </summary>
        internal static IEnumerable<UIElement> Tree(object element)
        {
            if (!(element is UIElement e) || e.Visibility == Visibility.Collapsed)
            {
                yield break;
            }
            yield return e;
            IEnumerable<object> children = e is Panel panel ? panel.Children : new[] { (e as ContentControl)?.Content ?? (e as Page)?.Content };
            foreach (var child in children.SelectMany(Tree))
            {
                yield return child;
            }
        }

        /// <summary>
        /// The page's type, the window's state, each visible control and the open dialog.
        /// </summary>
        private static string Screen()
        {
            var frame = Window.Current.Content as Frame;
            var screen = new StringBuilder(frame?.Content?.GetType().FullName + " [window " + (Window.Current.Visible ? "active" : "not active")
                + ", rotation " + DisplayInformation.AutoRotationPreferences + ", language " + frame?.Language + "]");
            foreach (var e in Tree(frame?.Content).OfType<FrameworkElement>().Where(e => !(e is Panel || e is ScrollViewer || e is Page)))
            {
                object label = e switch { TextBox t => t.Header, ComboBox c => c.Header, DatePicker d => d.Header, ContentControl c => c.Content, _ => null };
                string value = e switch
                {
                    TextBox t => t.Text,
                    TextBlock t => t.Text,
                    ToggleButton t => t.IsChecked == true ? "checked" : "unchecked",
                    ComboBox c => (c.SelectedItem as ContentControl)?.Content?.ToString(),
                    DatePicker d => d.Date.ToString("yyyy-MM-dd"),
                    _ => null
                };
                screen.Append("\n  " + e.GetType().Name + (e.Name == null ? "" : " " + e.Name) + (label == null ? "" : " \"" + label + "\"")
                    + (value == null ? "" : " = " + value.Replace("\n", "\n      ")));
            }
            if (Dialog != null)
            {
                screen.Append("\n  Dialog \"" + Dialog.Title + "\": " + Dialog.Content + " [" + string.Join("] [", Dialog.Commands.Select(c => c.Label)) + "]");
            }
            return screen.ToString();
        }

        private static void Do(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                action();
                context.Drain();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// The UI thread's queue: async handlers come back to it, and a command is done when the queue is
        /// empty and every async handler still running waits for the open dialog.
        /// </summary>
        private sealed class UiContext : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            private int running;

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add(() => d(state));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref running);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref running);
            }

            public void Drain()
            {
                while (queue.Count > 0 || running > (Dialog == null ? 0 : 1))
                {
                    if (!queue.TryTake(out Action work, TimeSpan.FromSeconds(30)))
                    {
                        throw new TimeoutException("The app's work did not finish within 30 seconds.");
                    }
                    work();
                }
            }
        }
    }
}
