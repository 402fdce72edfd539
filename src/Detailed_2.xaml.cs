/*
 * Collects a home's details, checks them, posts them as JSON with a Basic authorization header,
 * and shows the priced result with a discount applied. Each Refresh button starts a price request,
 * and `GetPrice` stores the reply in `responseData` and the discounted price in
 * `Game.discountedPrice`. Submit only moves to `Detailed_3` once `responseData` holds a reply, and
 * it hands that reply along. Coming back from `Detailed_3` with that reply as the navigation
 * parameter refills the fields and the estimate.
 */
using System;
using System.Net.Http;
using System.Text;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace MelteDex
{
    public partial class Detailed_2 : Page
    {
        /// <summary>
        /// The environment variable is read once, when the page is built; if it is unset, this
        /// fallback endpoint is used.
        /// </summary>
        private string url = Environment.GetEnvironmentVariable("MELTEDEX_PRICES_URL") ?? "https://203.0.113.51/sellertool/prices/";
        /// <summary>
        /// A "user:pass" string that `InitializeCalculator` turns into the Basic header once, so
        /// later changes to this field have no effect.
        /// </summary>
        private string userpass = Environment.GetEnvironmentVariable("MELTEDEX_PRICES_USERPASS") ?? "<username>:<password>";

        /// <summary>
        /// There is one client per page instance, and its default headers go on every request it
        /// sends.
        /// </summary>
        System.Net.Http.HttpClient client;
        /// <summary>
        /// Holds the last successful reply; it stays null until a price arrives and is reset to
        /// null when a request fails.
        /// </summary>
        HomeInsuranceResponseData responseData;
        

        public Detailed_2()
        {
            this.InitializeComponent();
            // This must run at construction so that `client` exists before any Refresh click
            // reaches `GetPrice`.
            this.InitializeCalculator();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (Frame.BackStack.Count > 0)
            {
                // The last back-stack entry is the page just left, so the restore below happens
                // only on returning from `Detailed_3`.
                var previousPage = Frame.BackStack[Frame.BackStackDepth - 1];
                string previousPageName = previousPage.SourcePageType.Name;

                if (previousPageName == "Detailed_3" && e.Parameter != null)
                {
                    responseData = e.Parameter as HomeInsuranceResponseData;

                    // Shows `Game.discountedPrice` as computed by the most recent `GetPrice`; it
                    // is not recalculated here.
                    UpdateEstimate("Address: " + responseData.address + " " + responseData.postalCode
                        + "\nArea: " + responseData.area + " m2" + "\nBuild year: " + responseData.buildYear
                        + "\nPrice: " + responseData.price.price + " " + responseData.price.currency
                         + "\nYour discounted price: " + Game.discountedPrice + " " + responseData.price.currency
                        + "\nInsurance Start Date: " + responseData.insuranceStartDate);

                    Address.Text = responseData.address;
                    Area.Text = responseData.area;
                    PostalCode.Text = responseData.postalCode;
                    Year.Text = responseData.buildYear;
                }
            }
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            this.Frame.Navigate(typeof(Detailed_1));
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (responseData != null)
            {
                this.Frame.Navigate(typeof(Detailed_3), responseData);
            }
            else
            {
                UpdateEstimate("Check input fields.");
            }
        }

        private async void Cancel_Click(object sender, RoutedEventArgs e)
        {
            var messageDialog = new MessageDialog("Do you Want to Continue?", "Confirmation Message");
            // Add yes option
            messageDialog.Commands.Add(new UICommand(
                "Yes",
                new UICommandInvokedHandler(this.CommandInvokedHandler)));
            // Add no option
            messageDialog.Commands.Add(new UICommand(
                "No",
                new UICommandInvokedHandler(CancelCommandInvokedHandler)));
            // Index 1 is "No", so the default action keeps the user on this page.
            messageDialog.DefaultCommandIndex = 1;
            // Show message dialog
            await messageDialog.ShowAsync();
        }
        private void CommandInvokedHandler(IUICommand command)
        {
            // "Yes" leaves the page and drops any entered data by going to `MainPage`.
            this.Frame.Navigate(typeof(MainPage));
        }
        private static void CancelCommandInvokedHandler(IUICommand command)
        {
            return;
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The clicked button's `Name` is sent as the currency, so each Refresh button's name
            // must be a currency value.
            string currency = button.Name;
            // A house type must be selected first; with no selection, `SelectedItem` is null and
            // this line throws.
            string houseType = ((HouseType.SelectedItem as ComboBoxItem).Content).ToString();
            string area = Area.Text;
            string address = Address.Text;
            string postalCode = PostalCode.Text;
            string year = Year.Text;
            string stDate = startDate.Date.ToString("dd.MM.yyyy");
            var data = new HomeInsuranceData(houseType, area, address, postalCode, year, stDate, null, currency);

            if (IsAllInputValid(data))
            {
                GetPrice(data);
            }
            else
            {
                UpdateEstimate("Check input fields.");
            }
        }

        public void UpdateEstimate(string text)
        {
            this.Estimate.Text = text;
        }

        public void InitializeCalculator()
        {
            client = new HttpClient();
            var valueBytes = System.Text.Encoding.UTF8.GetBytes(userpass);
            var basicAuth = Convert.ToBase64String(valueBytes);
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", basicAuth);
        }

        private bool IsAllInputValid(HomeInsuranceData data)
        {
            // Each passing check adds one, and all five must pass. For example, postal "00100",
            // year "1985" and area "75.5" give only 4, because the dot fails the digits-only
            // pattern.
            int checking = 0;

            var regex = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
            if (regex.Match(data.postalCode).Success)
                checking++;
            if (regex.Match(data.buildYear).Success)
                checking++;
            if (regex.Match(data.area).Success)
                checking++;

            // This pattern is not anchored, so any address containing at least one letter or digit
            // passes.
            regex = new System.Text.RegularExpressions.Regex(@"[A-Za-z0-9]+");
            if (regex.Match(data.address).Success)
                checking++;

            // `stDate` always comes from the date picker's formatted value, so this check only
            // fails on an empty string.
            if (data.insuranceStartDate.Length > 0)
                checking++;

            if (checking == 5)
                return true;
            else
                return false;
        }

        
        /// <summary>
        /// Being async void, the caller cannot await this method; its results appear only in
        /// `responseData`, `Game.discountedPrice` and the estimate text.
        /// </summary>
        public async void GetPrice(HomeInsuranceData data)
        {
            var requestSerializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(HomeInsuranceData));
            var requestStream = new System.IO.MemoryStream();
            requestSerializer.WriteObject(requestStream, data);
            // The position is rewound so the reader starts at the beginning of the JSON that was
            // just written.
            requestStream.Position = 0;
            var reader = new System.IO.StreamReader(requestStream);
            string requestJson = reader.ReadToEnd();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new StringContent(requestJson, Encoding.UTF8, "application/json"));
                // A non-success status throws here, so the catch below clears `responseData` and
                // Submit then refuses to continue.
                response.EnsureSuccessStatusCode();

                var stream = await response.Content.ReadAsStreamAsync();
                var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(HomeInsuranceResponseData));
                this.responseData = (HomeInsuranceResponseData)serializer.ReadObject(stream);
            }
            catch (Exception)
            {
                this.responseData = null;
                UpdateEstimate("Price request failed.");
                return;
            }

            float price = 0;
            // Parsing uses the invariant culture, so "199.90" reads with a dot as the decimal
            // separator whatever the device locale; if parsing fails, `price` stays 0.
            float.TryParse(this.responseData.price.price, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out price);
            // With a price of 200 and a `Game.discount` of 0.1, this gives 200 − 20 = 180, kept
            // statically for redisplay after returning to this page.
            Game.discountedPrice = price - (price * Game.discount);

            UpdateEstimate("Address: " + this.responseData.address + " " + this.responseData.postalCode
                        + "\nArea: " + this.responseData.area + " m2" + "\nBuild year: " + this.responseData.buildYear
                        + "\nPrice: " + this.responseData.price.price + " " + this.responseData.price.currency
                         + "\nYour discounted price: " + Game.discountedPrice + " " + this.responseData.price.currency
                        + "\nInsurance Start Date: " + this.responseData.insuranceStartDate);
        }
    }
}
