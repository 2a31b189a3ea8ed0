/*
 * Checks the first screen and the simple menu entries. The main menu shows its four titles, and
 * the stub activity prints its title. Scan is put first when a camera frame is given. Manuals open
 * the service's address, or a default site when the data has none. About opens its own page.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vallador.Forms;
using Xunit;

namespace Vallador.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMenu()
        {
            using (AppDriver app = new AppDriver())
            {
                Assert.IsType<frmMainMenu>(app.Top);
                Assert.Equal(new[] { "Order Search", "Wish List", "I & M Manuals", "About" }, app.MenuTitles);
                // Output is what the stub activity wrote to standard output; page titles appear in
                // square brackets.
                Assert.Contains("[Lorriria Toolbox]", app.Output);
            }
        }

        [Fact]
        public void ACameraPutsScanFirst()
        {
            // An empty temp file is enough, because only the presence of a frame path changes the
            // menu.
            string frame = Path.GetTempFileName();
            try
            {
                using (AppDriver app = new AppDriver(frame))
                {
                    Assert.Equal("Scan", app.MenuTitles.First());
                }
            }
            finally
            {
                File.Delete(frame);
            }
        }

        [Fact]
        public void ManualsOpenTheAddressTheServiceGave()
        {
            using (AppDriver app = new AppDriver())
            {
                app.Choose("I & M Manuals");
                // Opening an address appears in the output as a line starting with Browser.
                Assert.Contains("Browser: http://www.lorriria.example/manuals", app.Output);
            }
        }

        [Fact]
        public void ManualsFallBackToTheDefaultSiteWhenTheServiceGivesNone()
        {
            string dataFile = Path.GetTempFileName();
            try
            {
                XDocument data = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "orders.xml"));
                // Without IandMURI the service sends no Result element, so GetIandMURI returns
                // null and the app falls back to the default site.
                data.Root.Element("IandMURI").Remove();
                data.Save(dataFile);
                using (AppDriver app = new AppDriver(null, dataFile))
                {
                    app.Choose("I & M Manuals");
                    Assert.Contains("Browser: http://www.lorriria.example/", app.Output);
                }
            }
            finally
            {
                File.Delete(dataFile);
            }
        }

        [Fact]
        public void AboutOpensTheContactPage()
        {
            using (AppDriver app = new AppDriver())
            {
                app.Choose("About");
                Assert.IsType<frmAbout>(app.Top);
            }
        }
    }
}
