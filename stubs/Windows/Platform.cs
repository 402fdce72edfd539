// Stand-in for the platform's message dialogs, app life cycle, display and language services: only the
// members that the app calls. Dialogs are shown and answered through the text host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Windows.UI.Xaml;

namespace Windows.UI.Popups
{
    public delegate void UICommandInvokedHandler(IUICommand command);

    public interface IUICommand
    {
        string Label { get; }
        UICommandInvokedHandler Invoked { get; }
    }

    public class UICommand : IUICommand
    {
        public UICommand(string label, UICommandInvokedHandler action)
        {
            Label = label;
            Invoked = action;
        }

        public string Label { get; set; }
        public UICommandInvokedHandler Invoked { get; set; }
    }

    public class MessageDialog
    {
        private readonly TaskCompletionSource<IUICommand> chosen = new TaskCompletionSource<IUICommand>();

        public MessageDialog(string content, string title)
        {
            Content = content;
            Title = title;
        }

        public string Content { get; set; }
        public string Title { get; set; }
        public IList<IUICommand> Commands { get; } = new List<IUICommand>();
        public uint DefaultCommandIndex { get; set; }

        /// <summary>
        /// Opens the dialog in the host; completes when one of its commands is chosen.
        /// </summary>
        public Task<IUICommand> ShowAsync()
        {
            // The platform's ShowAsync returns an IAsyncOperation, not a Task; here only a command
            // chosen in the host completes it, and DefaultCommandIndex has no effect.
            TextHost.Dialog = this;
            return chosen.Task;
        }

        internal void Choose(IUICommand command)
        {
            TextHost.Dialog = null;
            command.Invoked?.Invoke(command);
            chosen.SetResult(command);
        }
    }
}

namespace Windows.ApplicationModel
{
    public delegate void SuspendingEventHandler(object sender, SuspendingEventArgs e);

    public class SuspendingEventArgs
    {
        public SuspendingOperation SuspendingOperation { get; } = new SuspendingOperation();
    }

    public class SuspendingOperation
    {
        internal int Taken;
        internal int Completed;

        public SuspendingDeferral GetDeferral()
        {
            Taken++;
            return new SuspendingDeferral(this);
        }
    }

    public class SuspendingDeferral
    {
        private readonly SuspendingOperation operation;

        internal SuspendingDeferral(SuspendingOperation operation)
        {
            this.operation = operation;
        }

        public void Complete()
        {
            operation.Completed++;
        }
    }
}

namespace Windows.ApplicationModel.Activation
{
    public class LaunchActivatedEventArgs
    {
        public string Arguments { get; internal set; }
    }
}

namespace Windows.Graphics.Display
{
    [Flags]
    public enum DisplayOrientations
    {
        None = 0,
        Landscape = 1
    }

    public static class DisplayInformation
    {
        public static DisplayOrientations AutoRotationPreferences { get; set; }
    }
}

namespace Windows.Globalization
{
    public static class ApplicationLanguages
    {
        /// <summary>
        /// The user's language on this machine, en-US where none is set.
        /// </summary>
        public static IReadOnlyList<string> Languages
        {
            // Always gives one entry taken from the current UI culture, while the platform gives
            // the app's ordered list of preferred languages.
            get { return new[] { CultureInfo.CurrentUICulture.Name == "" ? "en-US" : CultureInfo.CurrentUICulture.Name }; }
        }
    }
}
