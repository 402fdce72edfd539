/*
 * Start page whose two buttons navigate the hosting frame, both without a navigation parameter:
 * Quick opens the Quick page, and Detailed opens Game first.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace MelteDex
{
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();
        }

        private void Quick_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(Quick), null);
        }

        /// <summary>
        /// The detailed application opens with the discount game.
        /// </summary>
        private void Detailed_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(Game), null);
        }
    }
}
