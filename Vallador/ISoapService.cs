/*
 * Declares the four string-based operations a SOAP service implementation must provide.
 */
namespace Vallador
{
  public interface ISoapService
  {
      string GetIandMURI();

      string GetFOSparePartsList(string Token);

      string GetFOFromSerial(string Token);

      void SendEmail(string EmailTo, string AttachmentString, string Subject, string Body);
  }
}
