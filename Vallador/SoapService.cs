/*
 * Builds SOAP envelopes by hand with LINQ to XML and posts them over one HttpClient shared by all
 * instances. Every public method funnels into Call. Call blocks on the reply, throws on a
 * non-success status and picks the element named after the operation plus Result out of the
 * answer.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;

namespace Vallador
{
    /// <summary>
    /// The app's ISoapService: a SOAP 1.1 client of the Mobile Information Service. The endpoint
    /// comes from VALLADOR_SERVICE_URL; each call returns the service's answer, or null where the
    /// answer has no result.
    /// </summary>
    public class SoapService : ISoapService
    {
        private static readonly HttpClient client = new HttpClient();
        private static readonly XNamespace soapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace serviceNamespace = "http://tempuri.org/";
        private string serviceURL;

        public SoapService()
        {
            // When the variable is unset, the local port on the same machine is used.
            serviceURL = Environment.GetEnvironmentVariable("VALLADOR_SERVICE_URL") ?? "http://localhost:8080/Mobile_Information_Service.asmx";
        }

        public string GetIandMURI()
        {
            return Call("GetIandMURI");
        }

        public string GetFOSparePartsList(string Token)
        {
            return Call("GetFOSparePartsList", "Token", Token);
        }

        public string GetFOFromSerial(string Token)
        {
            return Call("GetFOFromSerial", "Token", Token);
        }

        public void SendEmail(string EmailTo, string AttachmentString, string Subject, string Body)
        {
            Call("SendEmail", "EmailTo", EmailTo, "AttachmentString", AttachmentString, "Subject", Subject, "Body", Body);
        }

        /// <summary>
        /// Posts one operation; Parameters holds each parameter's name followed by its value.
        /// </summary>
        private string Call(string Operation, params string[] Parameters)
        {
            XElement operationElement = new XElement(serviceNamespace + Operation);
            // Parameters must alternate name and value; an odd count makes Parameters[i + 1] throw
            // IndexOutOfRangeException. SendEmail's eight strings become four children such as
            // EmailTo and Subject, all in the tempuri namespace. A null value gives an empty
            // element.
            for (int i = 0; i < Parameters.Length; i += 2)
            {
                operationElement.Add(new XElement(serviceNamespace + Parameters[i], Parameters[i + 1]));
            }
            XElement envelope = new XElement(soapNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", soapNamespace),
                new XElement(soapNamespace + "Body", operationElement));

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, serviceURL);
            request.Headers.Add("SOAPAction", "\"" + serviceNamespace.NamespaceName + Operation + "\"");
            request.Content = new StringContent(envelope.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml");

            // This blocks synchronously on the async calls, so the calling thread waits out the
            // full round trip.
            HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult();
            // The stub service sends SOAP faults with status 500, so a fault surfaces here as
            // HttpRequestException and is never parsed.
            response.EnsureSuccessStatusCode();
            XDocument answer = XDocument.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

            // The result element is searched for anywhere in the reply. A response without one, as
            // SendEmail gets, yields null.
            return answer.Descendants(serviceNamespace + (Operation + "Result")).FirstOrDefault()?.Value;
        }
    }
}
