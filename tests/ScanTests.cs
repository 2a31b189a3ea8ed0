/*
 * Feeds the Scan menu item a generated QR code as its camera frame. A code in the conveyor format
 * opens that FO's order page. Any other text raises an Invalid QR Code alert and leaves the main
 * menu showing.
 */
using System.IO;
using System.Text;
using Vallador.Forms;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Vallador.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// A camera frame: a binary PGM image of a QR code holding this text.
        /// </summary>
        static string Frame(string text)
        {
            // ZXing returns a 200 by 200 matrix in which true marks a dark module.
            BitMatrix code = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 200, 200);
            string path = Path.GetTempFileName();
            using (FileStream frame = File.Create(path))
            {
                // The binary PGM header is the magic number, a comment, width and height, and a
                // maximum grey of 255, so each pixel that follows is one byte.
                byte[] header = Encoding.ASCII.GetBytes("P5\n# camera frame\n200 200\n255\n");
                frame.Write(header, 0, header.Length);
                for (int y = 0; y < 200; y++)
                {
                    for (int x = 0; x < 200; x++)
                    {
                        // Pixels are written row by row: dark modules as 0 (black) and light ones
                        // as 255 (white).
                        frame.WriteByte(code[x, y] ? (byte)0 : (byte)255);
                    }
                }
            }
            return path;
        }

        [Fact]
        public void AConveyorCodeOpensItsOrder()
        {
            // The FO field of this text, 123456, is what the order page must end up showing.
            string frame = Frame("LORRIRIA;FO,123456;SN,LR-1001");
            try
            {
                using (AppDriver app = new AppDriver(frame))
                {
                    app.Choose("Scan");
                    // The test polls instead of checking at once. The part list's ItemsSource
                    // being set shows the order page has finished loading, not merely been pushed.
                    AppDriver.WaitFor(() => app.Top is frmOrderInfo && app.Top.FindByName<ListView>("lvPartList").ItemsSource != null);
                    Assert.Equal("123456", app.Top.FindByName<Label>("txtFO").Text);
                }
            }
            finally
            {
                File.Delete(frame);
            }
        }

        [Fact]
        public void AnyOtherCodeIsRefused()
        {
            string frame = Frame("http://www.lorriria.example");
            try
            {
                using (AppDriver app = new AppDriver(frame))
                {
                    app.Choose("Scan");
                    AppDriver.WaitFor(() => app.Alerts.Contains("Invalid QR Code"));
                    Assert.IsType<frmMainMenu>(app.Top);
                }
            }
            finally
            {
                File.Delete(frame);
            }
        }
    }
}
