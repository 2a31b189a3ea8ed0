/*
 * Exercises the wish list through its pages. It covers adding parts from an order, merging
 * repeated adds, refusing a quantity that is not a number, one tab per FO, editing a line,
 * confirmed clearing and e-mailing as CSV. It also covers quantities under a comma-decimal culture
 * and a store file that cannot be read. Assertions read the list back through a fresh PartsCart,
 * so they check what was stored, not what a page holds.
 */
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Vallador.DataModels;
using Vallador.Forms;
using Xamarin.Forms;
using Xunit;

namespace Vallador.Tests
{
    public class WishListTests
    {
        /// <summary>
        /// A new cart plus OpenCart reads the wish list as saved, independent of any open page.
        /// </summary>
        static PartsCart SavedWishList()
        {
            PartsCart cart = new PartsCart();
            cart.OpenCart();
            return cart;
        }

        /// <summary>
        /// Searches FO 123456 and taps its first part, B-1982.
        /// </summary>
        static frmPartInfo OpenFirstPart(AppDriver app)
        {
            OrderSearchTests.Search(app, "123456");
            // Row 0 of FO 123456's part list is B-1982; NotifyRowTapped raises the same event a
            // user's tap would.
            app.Top.FindByName<ListView>("lvPartList").NotifyRowTapped(0, null);
            return Assert.IsType<frmPartInfo>(app.Top);
        }

        static void AddToWishList(frmPartInfo page, string quantity)
        {
            page.FindByName<Entry>("txtQty").Text = quantity;
            page.FindByName<Button>("buttAdd").SendClicked();
        }

        /// <summary>
        /// Saves a wish list of B-1982 (3) and D-0410 (1) on FO 123456 and BT-1825 (2) on FO 654321,
        /// through the part pages, and opens the Wish List.
        /// </summary>
        static frmWishList OpenWishList(AppDriver app)
        {
            frmPartInfo page = OpenFirstPart(app);
            AddToWishList(page, "3");
            // Goes back to the order page to tap its second part, D-0410.
            page.Navigation.PopAsync();
            app.Top.FindByName<ListView>("lvPartList").NotifyRowTapped(1, null);
            AddToWishList((frmPartInfo)app.Top, "1");
            // Pops to the menu so the next search starts again from the Order Search menu item.
            app.Top.Navigation.PopToRootAsync();
            OrderSearchTests.Search(app, "654321");
            app.Top.FindByName<ListView>("lvPartList").NotifyRowTapped(0, null);
            AddToWishList((frmPartInfo)app.Top, "2");
            app.Top.Navigation.PopToRootAsync();

            app.Choose("Wish List");
            return Assert.IsType<frmWishList>(app.Top);
        }

        [Fact]
        public void APartIsAddedToTheWishList()
        {
            using (AppDriver app = new AppDriver())
            {
                frmPartInfo page = OpenFirstPart(app);
                Assert.Equal("B-1982", page.FindByName<Label>("lblPartNumber").Text);
                Assert.Equal("1.9\" Steel Roller", page.FindByName<Label>("lblDescription").Text);
                Assert.Equal("123456", page.FindByName<Label>("lblConveyorID").Text);
                // The label shows the quantity on the order (52), not the amount being added.
                Assert.Equal("52", page.FindByName<Label>("lblOrderQty").Text);

                AddToWishList(page, "3");

                CartItem saved = Assert.Single(SavedWishList().Items);
                Assert.Equal("B-1982", saved.PartNumber);
                Assert.Equal("123456", saved.FO);
                Assert.Equal(3, saved.OrderQty);
                Assert.Contains("Notice: B-1982 Added to your Wish List.", app.Output);

                // Adding the same part on the same FO again merges into its line: 3 + 2 = 5, still
                // a single item.
                AddToWishList(page, "2");
                Assert.Equal(5, Assert.Single(SavedWishList().Items).OrderQty);
            }
        }

        [Fact]
        public void AQuantityThatIsNotANumberSavesNothing()
        {
            using (AppDriver app = new AppDriver())
            {
                frmPartInfo page = OpenFirstPart(app);
                AddToWishList(page, "3");
                // The text abc leaves the saved 3 untouched and only shows a notice.
                AddToWishList(page, "abc");

                Assert.Equal(3, Assert.Single(SavedWishList().Items).OrderQty);
                Assert.Contains("Notice: Please enter a valid quantity to continue.", app.Output);
            }
        }

        [Fact]
        public void TheWishListHasATabPerOrderAndUpdatesAQuantity()
        {
            using (AppDriver app = new AppDriver())
            {
                frmWishList wishList = OpenWishList(app);
                // There is one tab per FO, titled with the FO number; the first tab lists that
                // order's two parts.
                Assert.Equal(new[] { "123456", "654321" }, wishList.Children.Select(tab => tab.Title));
                ListView lines = wishList.Children[0].FindByName<ListView>("lstPartList");
                Assert.Equal(new[] { "B-1982", "D-0410" }, lines.ItemsSource.Cast<CartItem>().Select(line => line.PartNumber));

                lines.NotifyRowTapped(0, null);
                frmPartInfo page = Assert.IsType<frmPartInfo>(app.Top);
                // A part opened from the wish list shows its wished quantity and pre-fills the
                // entry with it.
                Assert.Equal("3", page.FindByName<Label>("lblQtyWishList").Text);
                Assert.Equal("3", page.FindByName<Entry>("txtQty").Text);
                // Saving 5 from here replaces the 3 instead of adding to it, unlike the order path
                // (3 + 2 = 5). The list still holds three items.
                AddToWishList(page, "5");

                Assert.Equal(5, SavedWishList().GetPart("123456", "B-1982").OrderQty);
                Assert.Equal(3, SavedWishList().Items.Count);
                Assert.Contains("Notice: B-1982 updated in your Wish List.", app.Output);
            }
        }

        [Fact]
        public void ClearingAsksFirst()
        {
            using (AppDriver app = new AppDriver())
            {
                frmWishList wishList = OpenWishList(app);
                IMenuItemController clear = wishList.FindByName<ToolbarItem>("tbiClear");

                // False answers the confirmation that Clear asks for, so nothing is removed and
                // the wish list page stays on top.
                app.Answers.Enqueue(false);
                clear.Activate();
                Assert.Equal(3, SavedWishList().Items.Count);
                Assert.Same(wishList, app.Top);

                // True empties the stored list and returns to the main menu.
                app.Answers.Enqueue(true);
                clear.Activate();
                Assert.Empty(SavedWishList().Items);
                Assert.IsType<frmMainMenu>(app.Top);
            }
        }

        [Fact]
        public void ExportingMailsTheListAsCSV()
        {
            using (AppDriver app = new AppDriver())
            {
                frmWishList wishList = OpenWishList(app);
                // A yes is queued as the answer to any alert the email item raises on the way to
                // the address prompt.
                app.Answers.Enqueue(true);
                ((IMenuItemController)wishList.FindByName<ToolbarItem>("tbiEmail")).Activate();
                frmPromptForEmail prompt = Assert.IsType<frmPromptForEmail>(app.Top);

                // An empty address gives only the alert. The outbox folder is never created,
                // because the stub service creates it only inside SendEmail.
                prompt.FindByName<Button>("buttSend").SendClicked();
                Assert.Contains("Invalid Email", app.Alerts);
                Assert.False(Directory.Exists(app.Outbox));

                prompt.FindByName<Entry>("txtEmail").Text = "owner@example.com";
                prompt.FindByName<Button>("buttSend").SendClicked();
                string message = File.ReadAllText(Assert.Single(Directory.GetFiles(app.Outbox)));
                Assert.Contains("To: owner@example.com", message);
                Assert.Contains("\"Factory Order Number\",\"Lorriria Part Number\",\"Part Description\"", message);
                // Fields are quoted with inner quotes doubled, as in 1.9"" Steel Roller, and the
                // part number is written as ="B-1982".
                Assert.Contains("\"123456\",=\"B-1982\",\"1.9\"\" Steel Roller\",\"EA\",\"3\",\"52\",\"6\"", message);
                Assert.Contains("\"654321\",=\"BT-1825\",", message);
                Assert.Contains("Notice: Wish List sent to owner@example.com", app.Output);
                // After sending, the prompt has popped and the wish list page is on top again.
                Assert.Same(wishList, app.Top);
            }
        }

        [Fact]
        public void FractionalQuantitiesKeepTheirValueOnACommaDecimalDevice()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so 12.5 must display as 12,5 and the
            // entry 2,5 must parse as 2.5.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (AppDriver app = new AppDriver())
                {
                    OrderSearchTests.Search(app, "123456");
                    // Row 1 of FO 123456 is D-0410, whose quantity on order is fractional.
                    app.Top.FindByName<ListView>("lvPartList").NotifyRowTapped(1, null);
                    frmPartInfo page = Assert.IsType<frmPartInfo>(app.Top);
                    Assert.Equal("12,5", page.FindByName<Label>("lblOrderQty").Text);
                    AddToWishList(page, "2,5");

                    CartItem saved = Assert.Single(SavedWishList().Items);
                    // The stored value is the number 2.5, so reading it back under any culture
                    // keeps its value.
                    Assert.Equal(2.5, saved.OrderQty);
                    Assert.Equal(12.5, saved.QtyOnOrder);

                    page.Navigation.PopToRootAsync();
                    app.Choose("Wish List");
                    ((frmWishList)app.Top).Children[0].FindByName<ListView>("lstPartList").NotifyRowTapped(0, null);
                    Assert.Equal("2,5", app.Top.FindByName<Label>("lblQtyWishList").Text);
                }
            }
            finally
            {
                // Restored in finally, so the German culture does not carry over into later code
                // on this thread.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AWishListThatCannotBeReadIsReported()
        {
            using (AppDriver app = new AppDriver())
            {
                frmPartInfo page = OpenFirstPart(app);
                // An empty Wish List.xml in the isolated store makes the next add fail. That
                // failure must show a single Unable to save alert and no success notice.
                IsolatedStorageFile.GetUserStoreForApplication().CreateFile("Wish List.xml").Dispose();
                AddToWishList(page, "3");

                Assert.Equal(new[] { "Unable to save" }, app.Alerts);
                Assert.DoesNotContain("Added to your Wish List", app.Output);
            }
        }
    }
}
