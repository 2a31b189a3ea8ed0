/*
 * Calls the service through Mobile_Information_Service_Manager and SoapService inside an
 * AppDriver, whose Outbox is where sent mail lands. The parts document is parsed into OrderDetails
 * and Parts, and the FO from a serial lookup is decrypted with Cipher. Unknown keys give null, and
 * SendEmail leaves a single message file.
 */
using System.IO;
using System.Linq;
using Lorriria.CSharp_Encryption_Util;
using Vallador.Data;
using Vallador.DataModels;
using Xunit;

namespace Vallador.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void TheServiceAnswersThroughTheManager()
        {
            using (AppDriver app = new AppDriver())
            {
                Mobile_Information_Service_Manager manager = new Mobile_Information_Service_Manager(new SoapService());

                // The result goes straight into OrderDetails and Parts as XML, so the manager is
                // expected to hand back this document already decrypted. The FO from
                // GetFOFromSerial below is still decrypted by the test itself.
                string document = manager.GetFOSparePartsList("654321");
                OrderDetails order = new OrderDetails { XML = document };
                Parts parts = new Parts();
                parts.LoadData(document);
                Assert.Equal("654321", order.FO);
                Assert.Equal("LR-2002", order.SerialNumber);
                Assert.Equal("Belt over slider bed", order.LineItems[1].Description);
                Assert.Equal(new[] { "BT-1825", "P-0612" }, parts.Items.Select(part => part.PartNumber));
                // QtyOnOrder comes out as a number, while UnitPrice stays the text 95.00.
                Assert.Equal(2, parts.Items[1].QtyOnOrder);
                Assert.Equal("95.00", parts.Items[1].UnitPrice);

                Assert.Equal("123456", new Cipher().Decrypt(manager.GetFOFromSerial("LR-1001")));
                Assert.Null(manager.GetFOSparePartsList("999999"));
                Assert.Null(manager.GetFOFromSerial("LR-9999"));
                Assert.Equal("http://www.lorriria.example/manuals", manager.GetIandMURI());

                manager.SendEmail("owner@example.com", "\"FO\",\"Part\"", "Wish List", "Attached.");
                string message = File.ReadAllText(Assert.Single(Directory.GetFiles(app.Outbox)));
                Assert.Contains("owner@example.com", message);
                Assert.Contains("\"FO\",\"Part\"", message);
            }
        }
    }
}
