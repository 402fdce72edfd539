/*
 * Runs a nine-tile scratch game that picks a discount and stores it before moving to the
 * Detailed_1 page. One row of percentages is drawn once into the static discountLoto array. Each
 * tile handler shows one entry and adds to the shared click counter. After nine clicks,
 * CheckIfShowMessage shows Proceed, hides Skip and announces the value chosen by getDiscountValue.
 * Proceed_Click stores that value as a fraction in the static discount field, while Skip_Click
 * navigates without setting it.
 */
using System;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace MelteDex
{
    public sealed partial class Game : Page
    {

        public static float discountedPrice = 0;
        /// <summary>
        /// Holds the won percentage as a fraction, for example 2 becomes 0.02; only Proceed_Click
        /// writes it.
        /// </summary>
        public static float discount = 0;

        /// <summary>
        /// Set by a static initializer, so the row is drawn once for the type rather than each time
        /// the page is created, and later visits show the same numbers.
        /// </summary>
        public static int[] discountLoto = getdiscount();

        /// <summary>
        /// Static, so the count carries over between page instances until the dialog resets it to
        /// zero.
        /// </summary>
        public static int clickCounter = 0;

        public Game()
        {
            this.InitializeComponent();

            
        }

        public static Int32[] getdiscount()
        {
            // Each row is one possible set of nine tile values; a single row is copied out per
            // draw.
            Int32[,] discountTable = new Int32[5, 9] 
                {   { 1, 2, 2, 2, 5, 6, 7, 8,8}, 
                    { 5, 6, 8, 8, 8, 1, 2, 3, 0 },
                    { 1, 1, 1, 2, 3, 5, 6, 7, 8 },
                    { 7, 7, 7, 1, 4, 7, 3, 6, 9 },
                    { 9, 9, 9, 1, 2, 3, 3, 5, 6 }
            };

            Random gen = new Random();
            // The upper bound of Next is exclusive, so row is 0 to 4, matching the five rows of
            // the table.
            int row = gen.Next(0, 5);
            int[] discountLoto = new Int32[9];

            for (int column = 0; column<9; column++)
            {

                    discountLoto[column] = discountTable[row, column];
            }
            return discountLoto;
        }

        /// <summary>
        /// Keeps the candidate with the highest count from the inner loop, and the strict
        /// comparison keeps the earlier one on ties. For {1,2,2,2,5,6,7,8,8}: candidate 1 scores 0,
        /// candidate 2 scores 3 and replaces the starting value 1, and 8 later scores only 2, so 2
        /// is returned.
        /// </summary>
        public int getDiscountValue(int[] discountLottery)
        {
            int maxCount = 1;
            int count;
            // Starts as the first entry, which is returned if no candidate's count exceeds 1.
            int mostFrequent = discountLottery[0];
            int candidate  = 0;

            for (int i = 0; i < discountLottery.Length-1; i++)
            {
              
                    candidate =  discountLottery[i];
                    count = 0;
                    
                    for (int j = 1; j < discountLottery.Length; j++)
                    {
                        if (candidate == discountLottery[j])
                        {
                            count++;
                        }
                    }

                    if (count>maxCount)
                    {
                        mostFrequent = candidate;
                        maxCount = count;
                    }
            }
            return mostFrequent;
         
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Frame.Navigate(typeof(MainPage), null);
        }

        /// <summary>
        /// Each tile handler shows the entry at its own index, so the index must match the tile's
        /// position on the page.
        /// </summary>
        private void Tile_1_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[0].ToString();
            Tile_1.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_2_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[1].ToString();
            Tile_2.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_3_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[2].ToString();
            Tile_3.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_4_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[3].ToString();
            Tile_4.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_5_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[4].ToString();
            Tile_5.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_6_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[5].ToString();
            Tile_6.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_7_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[6].ToString();
            Tile_7.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_8_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[7].ToString();
            Tile_8.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }
        private void Tile_9_Click(object sender, RoutedEventArgs e)
        {
            string flat = discountLoto[8].ToString();
            Tile_9.Content = flat + "%";
            clickCounter++;
            CheckIfShowMessage(clickCounter);
        }

        private async void CheckIfShowMessage(int count)
        {
            // Tests the shared field rather than the count parameter, so the reveal fires on the
            // ninth click in total.
            if (clickCounter == 9)
            {
                Proceed.Visibility = Visibility.Visible;
                Skip.Visibility = Visibility.Collapsed;
                var dialog = new MessageDialog("You won a " + getDiscountValue(discountLoto) + "% discount!", "Congratulations!");
                dialog.Commands.Add(new UICommand("OK", (command) => { }));
                dialog.DefaultCommandIndex = 0;
                // Awaited, so the counter is reset only after the dialog is dismissed.
                await dialog.ShowAsync();
                clickCounter = 0;
            }
        }

        private void Proceed_Click(object sender, RoutedEventArgs e)
        {
            // The cast to float before dividing avoids integer division: a value of 5 gives 0.05
            // rather than 0.
            discount = (float)getDiscountValue(discountLoto) / 100;
            Frame.Navigate(typeof(Detailed_1));
        }

        private void Skip_Click(object sender, RoutedEventArgs e)
        {
            // Leaves discount as it is, so the next page sees the last stored value, zero by
            // default.
            Frame.Navigate(typeof(Detailed_1));
        }

        
    }
}
