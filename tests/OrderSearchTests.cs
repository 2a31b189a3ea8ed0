/*
 * Drives Order Search against the stub service's order data. A found FO or serial number opens the
 * order page with its header labels, order lines and part list. Empty criteria raise an alert and
 * stay on the search page, and an unknown order returns to the menu. An order whose part data is
 * broken raises an alert. The Search helper is shared with the wish list tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vallador.Controls;
using Vallador.DataModels;
using Vallador.Forms;
using Xamarin.Forms;
using Xunit;

namespace Vallador.Tests
{
    public class OrderSearchTests
    {
        /// <summary>
        /// Chooses Order Search from the menu and searches; the switch on means an FO number.
        /// </summary>
        internal static void Search(AppDriver app, string criteria, bool byFO = true)
        {
            app.Choose("Order Search");
            frmOrderSearch search = Assert.IsType<frmOrderSearch>(app.Top);
            // True means search by FO number and false by serial number. The button is pressed
            // only after both the mode and the text are set.
            search.FindByName<Switch>("swSearchType").IsToggled = byFO;
            search.FindByName<Entry>("txtSearchCriteria").Text = criteria;
            search.FindByName<Button>("buttSearch").SendClicked();
        }

        [Fact]
        public void SearchByFOShowsTheOrder()
        {
            using (AppDriver app = new AppDriver())
            {
                Search(app, "123456");

                frmOrderInfo info = Assert.IsType<frmOrderInfo>(app.Top);
                Assert.Equal("Northside Conveyor Supply", info.FindByName<Label>("txtIPName").Text);
                Assert.Equal("123456", info.FindByName<Label>("txtFO").Text);
                Assert.Equal("Springfield Bottling Plant", info.FindByName<Label>("txtShipTo").Text);
                Assert.Equal("03/14/2024", info.FindByName<Label>("txtShipDate").Text);
                Assert.Equal("PO-7781", info.FindByName<Label>("txtPONum").Text);
                Assert.Equal("LRB-200", info.FindByName<Label>("txtModel").Text);
                Assert.Equal("40 ft", info.FindByName<Label>("txtLength").Text);
                Assert.Equal("24 in", info.FindByName<Label>("txtOAW").Text);

                // Only ctrlOrderLine children are counted. FO 123456 has three lines, the first of
                // them a section heading.
                List<ctrlOrderLine> lines = info.FindByName<StackLayout>("slOrderData").Children.OfType<ctrlOrderLine>().ToList();
                Assert.Equal(3, lines.Count);
                // The heading line is bold and centred with its quantity label hidden, while item
                // lines show description, quantity and model.
                Label heading = lines[0].FindByName<Label>("lblLineDesc");
                Assert.Equal("Drive Section", heading.Text);
                Assert.Equal(FontAttributes.Bold, heading.FontAttributes);
                Assert.Equal(TextAlignment.Center, heading.HorizontalTextAlignment);
                Assert.False(lines[0].FindByName<Label>("lblLineQty").IsVisible);
                Assert.Equal("Gear motor 1/2 HP", lines[1].FindByName<Label>("lblLineDesc").Text);
                Assert.Equal("1", lines[1].FindByName<Label>("lblLineQty").Text);
                Assert.Equal("GM-050", lines[1].FindByName<Label>("lblLineModel").Text);

                // ItemsSource holds Part objects; the expected part numbers are compared in list
                // order.
                IEnumerable<Part> parts = (IEnumerable<Part>)info.FindByName<ListView>("lvPartList").ItemsSource;
                Assert.Equal(new[] { "B-1982", "D-0410", "M-0050" }, parts.Select(part => part.PartNumber));
            }
        }

        [Fact]
        public void SearchBySerialNumberShowsThatOrder()
        {
            using (AppDriver app = new AppDriver())
            {
                app.Choose("Order Search");
                frmOrderSearch search = (frmOrderSearch)app.Top;
                // Switching to serial mode also relabels the search type, which is checked before
                // searching.
                search.FindByName<Switch>("swSearchType").IsToggled = false;
                Assert.Equal("Serial Number", search.FindByName<Label>("lblSearchType").Text);
                search.FindByName<Entry>("txtSearchCriteria").Text = "LR-2002";
                search.FindByName<Button>("buttSearch").SendClicked();

                frmOrderInfo info = Assert.IsType<frmOrderInfo>(app.Top);
                Assert.Equal("654321", info.FindByName<Label>("txtFO").Text);
                Assert.Equal("Harbor Material Handling", info.FindByName<Label>("txtIPName").Text);
            }
        }

        [Fact]
        public void EmptyCriteriaIsRefused()
        {
            using (AppDriver app = new AppDriver())
            {
                Search(app, "");

                // Alerts holds the titles of the alerts raised so far, so this proves only the
                // refusal appeared.
                Assert.Equal(new[] { "Invalid Search" }, app.Alerts);
                Assert.IsType<frmOrderSearch>(app.Top);
            }
        }

        [Fact]
        public void AnUnknownOrderGoesBackToTheMenu()
        {
            using (AppDriver app = new AppDriver())
            {
                Search(app, "999999");

                // An FO the service does not know leaves the search page and shows the main menu
                // again.
                Assert.IsType<frmMainMenu>(app.Top);
            }
        }

        [Fact]
        public void AnOrderThatCannotBeReadIsReported()
        {
            // The shipped orders.xml is copied to a temp file with the first part's QtyOnOrder
            // blanked. FO 123456 is still found by the service, but its part data holds an empty
            // quantity.
            string dataFile = Path.GetTempFileName();
            try
            {
                XDocument data = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "orders.xml"));
                data.Root.Element("FOData").Element("PartData").Element("Part").Element("QtyOnOrder").Value = "";
                data.Save(dataFile);
                // The null first argument means no camera frame, as the one-argument form in the
                // scan tests shows. The second argument points the driver at the altered data.
                using (AppDriver app = new AppDriver(null, dataFile))
                {
                    Search(app, "123456");

                    Assert.Equal(new[] { "Unable to load order" }, app.Alerts);
                }
            }
            finally
            {
                // The file is deleted in finally, so a failing assertion leaves no temp file
                // behind.
                File.Delete(dataFile);
            }
        }
    }
}
