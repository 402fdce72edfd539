/*
 * Drives the app end to end through the text host. Each test launches a fresh App with Start,
 * which also resets Game's static click counter and discount, because static fields keep their
 * values from one launch to the next. It then feeds command lines through Run and asserts on the
 * screen text that the last command returns. Parallel runs are switched off because the host, the
 * current window and Game's fields are static and shared by all tests. The last test calls
 * getDiscountValue directly, without the host.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelteDex.Tests
{
    /// <summary>
    /// Start, main page, quick form, discount game and insurance type, driven through the host's text commands as the start command runs them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Commands for the nine game tiles, "click Tile_1" through "click Tile_9", in tile order.
        /// </summary>
        internal static readonly string[] Tiles = Enumerable.Range(1, 9).Select(i => "click Tile_" + i).ToArray();

        internal static string Start()
        {
            Game.clickCounter = 0;
            Game.discount = 0;
            return TextHost.Launch(p => new App(), "");
        }

        /// <summary>
        /// Returns only the text after the last command, so an error line from any earlier command
        /// goes unchecked.
        /// </summary>
        internal static string Run(params string[] commands)
        {
            string screen = null;
            foreach (string command in commands)
            {
                screen = TextHost.Run(command);
            }
            return screen;
        }

        [Fact]
        public void StartShowsMainPageInTheActiveWindowAndSuspendingCompletes()
        {
            // The header names the frame's page, shows that the app activated the window, and
            // gives the rotation preference and the frame's language that the launch set.
            Assert.StartsWith("MelteDex.MainPage [window active, rotation Landscape, language en-US]", Start());
            // A type that is not a page raises NavigationFailed, and the test expects the app's
            // handler to turn that into a plain Exception with exactly this message.
            var failed = Assert.Throws<Exception>(() => ((Frame)Window.Current.Content).Navigate(typeof(string)));
            Assert.Equal("Failed to load Page System.String", failed.Message);
            // One deferral taken and one completed shows that the app's Suspending handler
            // completes the deferral it takes.
            Assert.Equal("Suspended: 1 of 1 deferrals completed.", TextHost.Suspend());
        }

        [Fact]
        public void MainPageLeadsToQuickAndToTheGameAndCancelComesBack()
        {
            Start();
            Assert.StartsWith("MelteDex.Quick ", Run("click Quick"));
            // Submit on the quick form goes back to the main page, where Detailed then opens the
            // game.
            Assert.StartsWith("MelteDex.Game ", Run("click Submit", "click Detailed"));
            Assert.StartsWith("MelteDex.MainPage ", Run("click Cancel"));
        }

        [Fact]
        public void QuickFormSubmitsAndItsCancelAsksForConfirmation()
        {
            Start();
            string filled = Run("click Quick", "type FullName Jane Doe", "type Email jane@example.org", "type Phone 555 0100", "click CheckHome");
            Assert.Contains("TextBox FullName = Jane Doe", filled);
            Assert.Contains("CheckBox CheckHome \"Home\" = checked", filled);
            // While this dialog is open, the host accepts only clicks on its command labels.
            Assert.Contains("Dialog \"Confirmation Message\": Are you Want to Continue? [Yes] [No]", Run("click Cancel"));
            // No closes the dialog and leaves every field as it was typed, so the whole screen
            // text equals the earlier one.
            Assert.Equal(filled, Run("click No"));
            Assert.StartsWith("MelteDex.MainPage ", Run("click Cancel", "click Yes"));
            Assert.StartsWith("MelteDex.MainPage ", Run("click Quick", "click Submit"));
        }

        [Fact]
        public void NinthTileAnnouncesTheMostFrequentValueAndProceedStoresIt()
        {
            Start();
            Run("click Detailed");
            // Eight tiles do not end the game, and Proceed is not yet visible, so the host cannot
            // find it by name.
            string before = Run(Tiles.Take(8).ToArray());
            Assert.DoesNotContain("Proceed", before);
            Assert.Equal("Unknown command or name: click Proceed", Run("click Proceed"));
            // The ninth click shows each tile's percentage from Game.discountLoto in tile order
            // and opens the winning dialog.
            string won = Run("click Tile_9");
            for (int i = 0; i < 9; i++)
            {
                Assert.Contains("Button Tile_" + (i + 1) + " \"" + Game.discountLoto[i] + "%\"", won);
            }
            // The expected win is the most frequent value; GroupBy keeps first-appearance order
            // and OrderByDescending is stable, so a tie goes to the value that appears first.
            int mostFrequent = Game.discountLoto.GroupBy(v => v).OrderByDescending(g => g.Count()).First().Key;
            Assert.Contains("Dialog \"Congratulations!\": You won a " + mostFrequent + "% discount! [OK]", won);
            Assert.Contains("Button Proceed", won);
            Assert.DoesNotContain("Button Skip", won);
            Assert.StartsWith("MelteDex.Detailed_1 ", Run("click OK", "click Proceed"));
            // Proceed stores the won percentage as a fraction; for example, 5 becomes 0.05f.
            Assert.Equal(mostFrequent / 100f, Game.discount);
        }

        [Fact]
        public void SkipOpensInsuranceTypesWithTheDiscountAsItWas()
        {
            Start();
            Game.discount = 0.05f;
            // After only one tile the game is unfinished and Skip is shown; taking it must leave
            // the preset 0.05 unchanged.
            Assert.StartsWith("MelteDex.Detailed_1 ", Run("click Detailed", "click Tile_1", "click Skip"));
            Assert.Equal(0.05f, Game.discount);
        }

        [Fact]
        public void InsuranceTypeHomeOpensThePriceFormLifeStaysBackAndCancelReturn()
        {
            Start();
            Run("click Detailed", "click Skip");
            // Life does not navigate, so the insurance-type page stays open.
            Assert.StartsWith("MelteDex.Detailed_1 ", Run("click Life"));
            Assert.StartsWith("MelteDex.MainPage ", Run("click Back"));
            Assert.StartsWith("MelteDex.MainPage ", Run("click Detailed", "click Skip", "click Cancel"));
            string form = Run("click Detailed", "click Skip", "click Home");
            Assert.StartsWith("MelteDex.Detailed_2 ", form);
            // The price form opens with Detached house already selected.
            Assert.Contains("ComboBox HouseType \"House type\" = Detached house", form);
        }

        [Fact]
        public void DiscountValueIsTheMostFrequentWithTiesToTheFirstAndElementZeroWithoutRepeats()
        {
            var game = new Game();
            // Here 2 occurs three times and 8 twice, so 2 wins; in the next case 9 occurs three
            // times, and in the last no value repeats, so element zero, 4, is returned.
            Assert.Equal(2, game.getDiscountValue(new[] { 1, 2, 2, 2, 5, 6, 7, 8, 8 }));
            Assert.Equal(9, game.getDiscountValue(new[] { 9, 9, 9, 1, 2, 3, 3, 5, 6 }));
            Assert.Equal(4, game.getDiscountValue(new[] { 4, 1, 2, 3, 5, 6, 7, 8, 9 }));
        }
    }
}
