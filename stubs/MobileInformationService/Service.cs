// Stand-in for the company's Mobile Information Service (a SOAP 1.1 web service that can't be
// had here): a small HttpListener server that answers the four operations the app calls from a
// data file. Order documents and FO numbers go out encrypted with the 001 library's Cipher.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lorriria.CSharp_Encryption_Util;

namespace MobileInformationService
{
    public class Service
    {
        private static readonly XNamespace soapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace serviceNamespace = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();
        private readonly XDocument data;
        private readonly string outbox;
        private readonly Cipher cipher = new Cipher();

        public Service(string url, string dataFile, string outboxFolder)
        {
            listener.Prefixes.Add(new Uri(url).GetLeftPart(UriPartial.Authority) + "/");
            data = XDocument.Load(dataFile);
            outbox = outboxFolder;
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement answer;
            try
            {
                XElement operation = XDocument.Load(context.Request.InputStream).Root.Element(soapNamespace + "Body").Elements().First();
                string name = operation.Name.LocalName;
                string result = Call(name, parameter => operation.Element(serviceNamespace + parameter)?.Value);
                answer = new XElement(serviceNamespace + (name + "Response"));
                // A null result is sent as a response without a Result element.
                if (result != null)
                {
                    answer.Add(new XElement(serviceNamespace + (name + "Result"), result));
                }
                context.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                answer = new XElement(soapNamespace + "Fault",
                    new XElement("faultcode", "soap:Server"),
                    new XElement("faultstring", ex.Message));
                context.Response.StatusCode = 500;
            }

            XElement envelope = new XElement(soapNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", soapNamespace),
                new XElement(soapNamespace + "Body", answer));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string Call(string operation, Func<string, string> parameter)
        {
            XElement order;
            switch (operation)
            {
                case "GetIandMURI":
                    return (string)data.Root.Element("IandMURI");
                case "GetFOSparePartsList":
                    order = data.Root.Elements("FOData").FirstOrDefault(o => (string)o.Element("FO") == parameter("Token"));
                    return order == null ? null : cipher.Encrypt(order.ToString(SaveOptions.DisableFormatting));
                case "GetFOFromSerial":
                    order = data.Root.Elements("FOData").FirstOrDefault(o => (string)o.Descendants("SerialNumber").FirstOrDefault() == parameter("Token"));
                    return order == null ? null : cipher.Encrypt((string)order.Element("FO"));
                case "SendEmail":
                    Directory.CreateDirectory(outbox);
                    File.WriteAllText(Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-") + Guid.NewGuid().ToString("N") + ".txt"),
                        "To: " + parameter("EmailTo") + Environment.NewLine
                        + "Subject: " + parameter("Subject") + Environment.NewLine + Environment.NewLine
                        + parameter("Body") + Environment.NewLine + Environment.NewLine
                        + parameter("AttachmentString"));
                    return null;
                default:
                    throw new InvalidOperationException("Unknown operation " + operation);
            }
        }
    }
}
