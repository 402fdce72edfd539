/*
 * Drives the app through the scripted commands imported from JobTests and checks the page text
 * that Run returns. The static constructor finds a free loopback port, points both environment
 * URLs at it and starts a SellerToolServer there before any test runs. Priced takes every test to
 * a filled price form. Failure cases briefly repoint one URL at port 1 and then restore it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SellerTool;
using Xunit;
using static MelteDex.Tests.JobTests;

namespace MelteDex.Tests
{
    /// <summary>
    /// Price form, customer details and summary, with the seller-tool stand-in on a free loopback port and the app's settings pointing at it.
    /// </summary>
    public class SellerToolJobTests
    {
        /// <summary>
        /// Shared by all tests. Its Applications list only grows, so a test compares counts rather
        /// than absolute numbers.
        /// </summary>
        private static readonly SellerToolServer Server;
        /// <summary>
        /// Always 25 years before the current year, so the house's age and the expected 306.00 EUR
        /// price stay the same whenever the tests run.
        /// </summary>
        private static readonly string BuildYear = (DateTime.Today.Year - 25).ToString();
        private static string PricesUrl, ApplicationsUrl;

        static SellerToolJobTests()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped right away so the
            // server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            PricesUrl = "http://127.0.0.1:" + port + "/sellertool/prices/";
            ApplicationsUrl = "http://127.0.0.1:" + port + "/sellertool/applications";
            // These are set before the server is created and before any test runs, so every
            // request the app makes goes to the local server.
            Environment.SetEnvironmentVariable("MELTEDEX_PRICES_URL", PricesUrl);
            Environment.SetEnvironmentVariable("MELTEDEX_APPLICATIONS_URL", ApplicationsUrl);
            Server = new SellerToolServer("127.0.0.1", port);
        }

        /// <summary>
        /// From the main page through the game's Proceed to a priced house: 100 m2, two full decades old.
        /// </summary>
        private static string Priced(string postalCode = "00100")
        {
            Start();
            // The game's tiles must be played and Proceed clicked before Home opens the price form
            // that the next Run fills.
            Run(new[] { "click Detailed" }.Concat(Tiles).Concat(new[] { "click OK", "click Proceed", "click Home" }).ToArray());
            // Clicking EUR requests the price, so the returned text already holds the estimate or
            // an error.
            return Run("type Address Main street 1", "type PostalCode " + postalCode, "type Area 100", "type Year " + BuildYear, "click EUR");
        }

        [Fact]
        public void PriceInEuroIsEstimatedWithTheGamesDiscount()
        {
            // Pointing the prices URL at port 1 makes the request fail. It is restored before
            // asserting, so a failing assertion cannot leave the URL broken for other tests.
            Environment.SetEnvironmentVariable("MELTEDEX_PRICES_URL", "http://127.0.0.1:1/sellertool/prices/");
            string unreachable = Priced();
            Environment.SetEnvironmentVariable("MELTEDEX_PRICES_URL", PricesUrl);
            Assert.Contains("TextBlock Estimate = Price request failed.", unreachable);
            string estimate = Priced();
            // A zero discount would make the discounted price equal 306 and the check meaningless.
            Assert.NotEqual(0f, Game.discount);
            Assert.Contains("TextBlock Estimate = Address: Main street 1 00100\n      Area: 100 m2\n      Build year: " + BuildYear
                + "\n      Price: 306.00 EUR\n      Your discounted price: " + (306f - 306f * Game.discount) + " EUR", estimate);
        }

        [Fact]
        public void CustomerDetailsReachTheSummaryAndBackRefillsThePriceForm()
        {
            Priced();
            // Submit moves the priced address onto the customer page.
            Assert.Contains("TextBlock Address = Main street 1", Run("click Submit"));
            string refilled = Run("click Back");
            // Back returns to the price form with its fields and the price refilled.
            Assert.StartsWith("MelteDex.Detailed_2 ", refilled);
            Assert.Contains("TextBox Area \"Area (m2)\" = 100", refilled);
            Assert.Contains("Price: 306.00 EUR", refilled);
            string summary = Run("click Submit", "click QUARTER", "type FirstName Jane", "type LastName Doe", "click Submit");
            Assert.Contains("SummaryText = Customer: Jane Doe", summary);
            Assert.Contains("Billing period: QUARTER", summary);
        }

        [Fact]
        public void SubmitSendsTheApplicationAndThanksOnTheMainPage()
        {
            Priced();
            Run("click Submit", "type FirstName Jane", "type LastName Doe");
            int sentBefore = Server.Applications.Count;
            Environment.SetEnvironmentVariable("MELTEDEX_APPLICATIONS_URL", "http://127.0.0.1:1/sellertool/applications");
            // The first Submit reaches the summary and the second tries to send.
            string failed = Run("click Submit", "click Submit");
            Environment.SetEnvironmentVariable("MELTEDEX_APPLICATIONS_URL", ApplicationsUrl);
            Assert.StartsWith("MelteDex.Summary ", failed);
            Assert.Contains("Dialog \"Sending Failed\": Your application could not be sent. Please try again. [OK]", failed);
            // A failed send must not record an application.
            Assert.Equal(sentBefore, Server.Applications.Count);
            string back = Run("click OK", "click Back");
            Assert.Contains("TextBox FirstName = Jane", back);
            Assert.Contains("TextBox LastName = Doe", back);
            // ValidTo must be set before sending. The second Submit sends and returns to the main
            // page.
            string thanks = Run("date ValidTo 2027-12-31", "click Submit", "click Submit");
            Assert.StartsWith("MelteDex.MainPage ", thanks);
            Assert.Contains("Dialog \"Thank You!\": Your Application is Successful! [OK]", thanks);
            var sent = Server.Applications.Last();
            // No period was clicked in this test, so YEAR is sent. The date is sent as
            // day.month.year.
            Assert.Equal("Jane Doe YEAR 31.12.2027", sent["name"] + " " + sent["surName"] + " " + sent["pricingParameters"]["price"]["billingPeriod"] + " " + sent["validTo"]);
        }

        [Fact]
        public void FieldsThatFailTheChecksKeepThePageOpen()
        {
            // A non-numeric postal code fails the checks, so no price is shown.
            Assert.Contains("Estimate = Check input fields.", Priced("abc"));
            Assert.Contains("Estimate = Check input fields.", Run("click Submit"));
            Priced();
            // A numeric first name fails the checks and keeps the customer page open.
            Assert.StartsWith("MelteDex.Detailed_3 ", Run("click Submit", "type FirstName 123", "type LastName Doe", "click Submit"));
        }
    }
}
