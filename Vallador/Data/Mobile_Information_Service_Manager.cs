/*
 * Wraps an injected ISoapService and forwards each call to it unchanged, so every method returns
 * or passes on exactly what the service gives.
 */
using System;

namespace Vallador.Data
{
    public class Mobile_Information_Service_Manager
    {
        /// <summary>
        /// Set only by the constructor with no null check, so a null service fails with
        /// NullReferenceException at the first method call.
        /// </summary>
        private  ISoapService soapService;

        public Mobile_Information_Service_Manager(ISoapService oService)
        {
            this.soapService = oService;
        }

        public String GetFOFromSerial(string Token)
        {
            return this.soapService.GetFOFromSerial(Token);
        }

        public String GetFOSparePartsList(string Token)
        {

            return this.soapService.GetFOSparePartsList(Token);
        }
        public string GetIandMURI()
        {
            return this.soapService.GetIandMURI();
        }

        public void SendEmail(string EmailTo, string AttachmentString, string Subject, string Body)
        {
            this.soapService.SendEmail(EmailTo, AttachmentString, Subject, Body);

        }
    }
}
