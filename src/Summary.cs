/*
 * Shows a text summary of a DataSummary received through navigation and, on Submit, posts it as
 * JSON to an HTTP endpoint with Basic authentication. The constructor sets up the shared
 * HttpClient and its Authorization header before any send can happen. OnNavigatedTo stores the
 * passed object in the data field, which the summary text, Back and Submit all read. Submit
 * serializes data and posts it. On any exception it shows a failure dialog and stays on the page;
 * on success it returns to MainPage and shows a thank-you dialog.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Runtime.Serialization.Json;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace MelteDex
{
    public sealed partial class Summary : Page
    {
        private HttpClient client;
        /// <summary>
        /// The endpoint and the credentials each come from an environment variable, falling back to
        /// a built-in default when the variable is unset.
        /// </summary>
        private string url = Environment.GetEnvironmentVariable("MELTEDEX_APPLICATIONS_URL") ?? "https://203.0.113.10/sellertool/applications";
        private string userpass = Environment.GetEnvironmentVariable("MELTEDEX_APPLICATIONS_USERPASS") ?? "USERNAME:PASSWORD";
        private DataSummary data;
        
        public Summary()
        {
            this.InitializeComponent();
            InitializeServerConnection();
            
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The cast uses "as", so a missing or different parameter leaves data null; GetSummary
            // would then throw on d.name, and Submit would do nothing.
            data = e.Parameter as DataSummary;
            SummaryText.Text = GetSummary(data);
        }

        private string GetSummary(DataSummary d)
        {
            string result1 = "Customer: " + d.name + " " + d.surName +
                "\nAddress: " + d.pricingParameters.address + " " + d.pricingParameters.postalCode +
                "\n\nHouse area: " + d.pricingParameters.area + " m2\nBuild year: " + d.pricingParameters.buildYear;

            // The discounted price is read from the static Game.discountedPrice rather than from
            // d, so it shows whatever value that field holds at the time.
            string result2 = "\n\nPrice: " + d.pricingParameters.price.price + " " + d.pricingParameters.price.currency +
                "\nDiscounted price: " + Game.discountedPrice + " " + d.pricingParameters.price.currency +
                "\nBilling period: " + d.pricingParameters.price.billingPeriod +
                "\n\nInsurance start date: " + d.pricingParameters.insuranceStartDate + 
                "\nInsurance valid to: " + d.validTo;

            return result1 + result2;
        }


        public void InitializeServerConnection()
        {
            client = new HttpClient();
            // Basic authentication sends the "user:password" string as UTF-8 bytes encoded in
            // Base64.
            string auth = Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(userpass));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", auth);
        }

        public async System.Threading.Tasks.Task SendApplication(DataSummary data)
        {
            DataContractJsonSerializer dataJsonSer = new DataContractJsonSerializer(typeof(DataSummary));

            MemoryStream memoryStream = new MemoryStream();
            dataJsonSer.WriteObject(memoryStream, data);
            // WriteObject leaves the stream position at the end, so without rewinding, ReadToEnd
            // would return an empty string.
            memoryStream.Position = 0;
            StreamReader streamReader = new StreamReader(memoryStream);
            string jsonContent = streamReader.ReadToEnd();

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            HttpResponseMessage responseMessage = await client.PostAsync(this.url, new StringContent(jsonContent, Encoding.UTF8, "application/json"));
            // A non-success status throws HttpRequestException, which Submit_Click catches to show
            // the failure dialog.
            responseMessage.EnsureSuccessStatusCode();

            Stream stream = await responseMessage.Content.ReadAsStreamAsync();

            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ApplicationId));
            // Deserialize the data.
            ser.ReadObject(stream);
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            Frame.Navigate(typeof(Detailed_3), data);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Frame.Navigate(typeof(MainPage), null);
        }

        private async void Submit_Click(object sender, RoutedEventArgs e)
        {
            if (data != null)
            {
                try
                {
                    await SendApplication(data);
                }
                catch (Exception)
                {
                    var failed = new MessageDialog("Your application could not be sent. Please try again.", "Sending Failed");
                    failed.Commands.Add(new UICommand("OK", (command) => { }));
                    await failed.ShowAsync();
                    return;
                }
                Frame.Navigate(typeof(MainPage), null);

                var message = new MessageDialog("Your Application is Successful!", "Thank You!");

                message.Commands.Add(new UICommand("OK", (command) =>
                {
                    Frame.Navigate(typeof(MainPage), null);
                }));

                message.DefaultCommandIndex = 0;
                await message.ShowAsync();

            }

            
        }
    }
}
