/*
 * A page whose two buttons both return to MainPage: Submit goes there at once, while Cancel first
 * asks for confirmation in a Yes/No dialog.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Popups;
using Windows.UI.Xaml.Navigation;

namespace MelteDex
{
    public sealed partial class Quick : Page
    {
        public Quick()
        {
            this.InitializeComponent();
        }

        private async void Cancel_Click(object sender, RoutedEventArgs e)
        {
            var message = new MessageDialog("Are you Want to Continue?", "Confirmation Message");


            message.Commands.Add(new UICommand("Yes", (command) =>
            {
                Frame.Navigate(typeof(MainPage), null);
            }));

            message.Commands.Add(new UICommand("No", (command) =>
            {
            }));
            // Index 1 is the "No" command, the second one added, so pressing Enter picks No and
            // the user stays on this page.
            message.DefaultCommandIndex = 1;
            await message.ShowAsync();
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            Frame.Navigate(typeof(MainPage), null);
        }

    }
}
