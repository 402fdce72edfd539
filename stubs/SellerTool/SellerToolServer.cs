// Stand-in for the seller-tool server, written from the app's calls alone: it quotes a yearly home
// insurance price for the house the app posts and keeps the applications sent to it. The basic
// authentication that the app sends is not checked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace SellerTool
{
    public class SellerToolServer
    {
        /// <summary>
        /// Yearly price in EUR per m2 for each house type of Detailed_2.
        /// </summary>
        private static readonly Dictionary<string, decimal> RatePerSquareMetre = new Dictionary<string, decimal>
        {
            ["Detached house"] = 3.00m,
            ["Semi-detached house"] = 2.70m,
            ["Terraced house"] = 2.50m,
            ["Apartment"] = 2.00m,
            ["Cottage"] = 3.50m,
            ["Other"] = 4.00m
        };

        private const decimal UsdPerEur = 1.10m;

        private readonly HttpListener listener = new HttpListener();

        public List<JsonNode> Applications { get; } = new List<JsonNode>();

        public SellerToolServer(string address, int port)
        {
            listener.Prefixes.Add("http://" + address + ":" + port + "/sellertool/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Usage: SellerTool ADDRESS PORT, for example SellerTool 127.0.0.1 5080.
        /// </summary>
        public static void Main(string[] args)
        {
            new SellerToolServer(args[0], int.Parse(args[1]));
            Console.WriteLine("Seller-tool stand-in listening on http://" + args[0] + ":" + args[1] + "/sellertool/");
            Thread.Sleep(Timeout.Infinite);
        }

        private async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                var request = JsonNode.Parse(context.Request.InputStream);
                var (status, answer) = context.Request.Url.AbsolutePath switch
                {
                    "/sellertool/prices/" => Price(request.AsObject()),
                    "/sellertool/applications" => Apply(request),
                    _ => (404, "Not found")
                };
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The area times the house type's rate, plus 1% for each full decade since the build year;
        /// in USD at a fixed rate when asked. The request's fields come back with the price.
        /// </summary>
        private static (int, string) Price(JsonObject house)
        {
            if (!int.TryParse((string)house["area"], out int area) || !int.TryParse((string)house["buildYear"], out int buildYear))
            {
                return (400, "area and buildYear must be whole numbers");
            }
            if (!RatePerSquareMetre.TryGetValue((string)house["houseType"] ?? "", out decimal rate))
            {
                return (400, "unknown houseType");
            }
            decimal price = area * rate * (1 + (DateTime.Today.Year - buildYear) / 10 / 100m);
            if ((string)house["currency"] == "USD")
            {
                price *= UsdPerEur;
            }
            house["price"] = new JsonObject
            {
                ["price"] = price.ToString("0.00", CultureInfo.InvariantCulture),
                ["currency"] = (string)house["currency"],
                ["billingPeriod"] = (string)house["billingPeriod"] ?? "YEAR"
            };
            return (200, house.ToJsonString());
        }

        private (int, string) Apply(JsonNode application)
        {
            Applications.Add(application);
            var pricing = application["pricingParameters"];
            var price = pricing?["price"];
            Console.WriteLine("Application " + Applications.Count + ": " + application["name"] + " " + application["surName"]
                + ", " + pricing?["address"] + " " + pricing?["postalCode"] + ", " + price?["price"] + " " + price?["currency"]
                + ", billed per " + price?["billingPeriod"] + ", valid to " + application["validTo"]);
            return (200, new JsonObject { ["id"] = Applications.Count.ToString() }.ToJsonString());
        }
    }
}
