// Stand-in for the platform's Windows.UI.Xaml core types: the app, its window and the element base
// classes, holding only what the app calls. No drawing and no layout.
using System;
using System.Linq;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;

namespace Windows.UI.Xaml
{
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class RoutedEventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public string Language { get; set; }
    }

    public sealed class Window
    {
        public static Window Current { get; internal set; } = new Window();
        public UIElement Content { get; set; }
        public bool Visible { get; private set; }

        public void Activate()
        {
            Visible = true;
        }
    }

    public class ApplicationInitializationCallbackParams
    {
    }

    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public event SuspendingEventHandler Suspending;

        protected virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }

        internal void Launch(string arguments)
        {
            OnLaunched(new LaunchActivatedEventArgs { Arguments = arguments });
        }

        internal void Suspend(SuspendingEventArgs e)
        {
            Suspending?.Invoke(this, e);
        }

        /// <summary>
        /// Creates and launches the app, then serves the text screen on standard input and output until
        /// quit or the end of input, when the app is suspended.
        /// </summary>
        public static void Start(ApplicationInitializationCallback callback)
        {
            Console.WriteLine(TextHost.Launch(callback, string.Join(" ", Environment.GetCommandLineArgs().Skip(1))));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine(TextHost.Run(line));
            }
            Console.WriteLine(TextHost.Suspend());
        }
    }
}

namespace Windows.UI.Xaml.Markup
{
    public interface IXamlMetadataProvider
    {
    }
}

namespace Windows.UI.Xaml.Navigation
{
    public class NavigationEventArgs
    {
        public object Parameter { get; internal set; }
    }

    public class NavigationFailedEventArgs
    {
        public Type SourcePageType { get; internal set; }
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class PageStackEntry
    {
        public Type SourcePageType { get; internal set; }
        public object Parameter { get; internal set; }
    }
}
