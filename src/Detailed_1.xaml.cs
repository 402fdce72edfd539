/*
 * Page with navigation buttons only: Cancel and Back return to MainPage, and Home moves on to
 * Detailed_2. None of them passes a navigation parameter.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace MelteDex
{
    public sealed partial class Detailed_1 : Page
    {
        public Detailed_1()
        {
            this.InitializeComponent();

        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {

            this.Frame.Navigate(typeof(MainPage), null);
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(MainPage), null);
        }

        private void Home_Click(object sender, RoutedEventArgs e)
        {
            // Despite its name, Home leads forward to Detailed_2 rather than back to the main
            // page.
            this.Frame.Navigate(typeof(Detailed_2), null);
        }

        private void Life_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
