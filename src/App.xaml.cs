using System;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.Graphics.Display;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace MelteDex
{
    public sealed partial class App : Application, Windows.UI.Xaml.Markup.IXamlMetadataProvider
    {
        public App()
        {
            this.InitializeComponent();
            this.Suspending += OnSuspending;
            // Applies app-wide from construction, so every page prefers landscape orientation.
            DisplayInformation.AutoRotationPreferences = DisplayOrientations.Landscape;
        }

        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Frame rootFrame = Window.Current.Content as Frame;

            // Do not repeat app initialization when the Window already has content,
            // just ensure that the window is active
            if (rootFrame == null)
            {
                // Create a Frame to act as the navigation context and navigate to the first page
                rootFrame = new Frame();

                // Takes the user's first preferred app language, so the frame's content is
                // formatted for that language.
                rootFrame.Language = Windows.Globalization.ApplicationLanguages.Languages[0];

                // The handler throws, so any failed page navigation ends the app with an exception
                // naming the page type.
                rootFrame.NavigationFailed += OnNavigationFailed;

                // Place the frame in the current Window               
                Window.Current.Content = rootFrame;
            }

            // Content is already set when the app is activated while running; then the current
            // page is kept instead of returning to MainPage.
            if (rootFrame.Content == null)
            {
                // When the navigation stack isn't restored navigate to the first page,
                // configuring the new page by passing required information as a navigation
                // parameter
                rootFrame.Navigate(typeof(MainPage), e.Arguments);               
            }
            // Ensure the current window is active
            Window.Current.Activate();
        }

        /// <summary>
        /// Invoked when Navigation to a certain page fails
        /// </summary>
        /// <param name="sender">The Frame which failed navigation</param>
        /// <param name="e">Details about the navigation failure</param>
        void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            throw new Exception("Failed to load Page " + e.SourcePageType.FullName);
        }

        /// <summary>
        /// Invoked when application execution is being suspended.
        /// </summary>
        /// <param name="sender">The source of the suspend request.</param>
        /// <param name="e">Details about the suspend request.</param>
        private void OnSuspending(object sender, SuspendingEventArgs e)
        {
            // The deferral is completed at once, so nothing is saved before suspension.
            var deferral = e.SuspendingOperation.GetDeferral();
            deferral.Complete();
        }
    }
}
