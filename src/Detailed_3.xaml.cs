/*
 * Collects a first and last name, a validity date and a billing period, and forwards them with the
 * home-insurance pricing data to the Summary page. OnNavigatedTo restores state according to the
 * page that navigated here. Detailed_2 passes a HomeInsuranceResponseData, and Summary passes the
 * whole DataSummary back. Submit_Click copies the form into the shared summary and navigates only
 * when both names contain a letter. Back returns the pricing data to Detailed_2.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;


namespace MelteDex
{
    public sealed partial class Detailed_3 : Page
    {
        private DataSummary summary;
        private string billingPeriod = "YEAR";

        public Detailed_3()
        {
            this.summary = new DataSummary();
            this.InitializeComponent();
           
        }

        private HomeInsuranceResponseData data;

        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
           
            if (this.Frame.BackStack.Count > 0)
            {
                // The last back-stack entry is the page that navigated here, so its type name
                // decides how the parameter is read.
                Windows.UI.Xaml.Navigation.PageStackEntry previousPage = this.Frame.BackStack[this.Frame.BackStackDepth - 1];
                var previousPageName = previousPage.SourcePageType.Name;

                if (e.Parameter != null)
                {
                    if (previousPageName == "Detailed_2")
                    {
                        data = e.Parameter as HomeInsuranceResponseData;
                        Address.Text = data.address;
                        PostalCode.Text = data.postalCode;
                        this.summary.pricingParameters = data;
                    }
                    else if (previousPageName == "Summary")
                    {
                        // Returning from Summary replaces the empty summary made in the
                        // constructor with the passed one, so earlier entries reappear in the
                        // form.
                        this.summary = e.Parameter as DataSummary;
                        this.data = this.summary.pricingParameters;
                        FirstName.Text = summary.name;
                        LastName.Text = summary.surName;
                        Address.Text = this.summary.pricingParameters.address;
                        PostalCode.Text = this.summary.pricingParameters.postalCode;
                    }
                }
                
            }
            
        }

        /// <summary>
        /// True only when both name and surName contain at least one ASCII letter anywhere: "Ann1"
        /// passes, "123" or an empty box fails.
        /// </summary>
        private bool IsAllInputValid(DataSummary d)
        {
            int tempCount = 0;
            Regex rxAlphabets = new Regex("[A-Za-z]+");

            if (rxAlphabets.Match(d.name).Success)
            { tempCount = tempCount + 1; }
             
            if (rxAlphabets.Match(d.surName).Success)
            { tempCount = tempCount + 1; }

            if (tempCount == 2)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            
            this.Frame.Navigate(typeof(Detailed_2), data);
        }



        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            this.summary.name = FirstName.Text;
            this.summary.surName = LastName.Text;
            // The date is stored as text in day.month.year form with two-digit day and month.
            this.summary.validTo = ValidTo.Date.ToString("dd.MM.yyyy");
            // The period is written both to the price and to the pricing data itself, so
            // summary.pricingParameters must already have been filled by OnNavigatedTo.
            this.summary.pricingParameters.price.billingPeriod = billingPeriod;
            this.summary.pricingParameters.billingPeriod = billingPeriod;
            if(IsAllInputValid(this.summary))
            {
                this.Frame.Navigate(typeof(Summary), this.summary);
            }
           
        }

        private async void Cancel_Click(object sender, RoutedEventArgs e)
        {
            var messageDialog = new MessageDialog("Do you Want to Continue?", "Confirmation Message");
            messageDialog.Commands.Add(new UICommand("Yes",
                new UICommandInvokedHandler(this.OkResultDialog)));
            messageDialog.Commands.Add(new UICommand("No",
                new UICommandInvokedHandler(NoOperation)));
            // Index 1 makes No the default, so pressing Enter keeps the user on the page.
            messageDialog.DefaultCommandIndex = 1;
            await messageDialog.ShowAsync();
        }

        void OkResultDialog(IUICommand command)
        {
            this.Frame.Navigate(typeof(MainPage), null);
        }

        private static void NoOperation(IUICommand command)
        {
            
        }

        private void bP_Checked(object sender, RoutedEventArgs e)
        {
            var myRadioButton = sender as RadioButton;

            // The radio button's XAML name becomes the stored period value, so renaming a button
            // changes what is saved.
            this.billingPeriod = myRadioButton.Name;
        }
    }
}
