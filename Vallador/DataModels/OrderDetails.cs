/*
 * Holds one order's header, power data and line items, filled only by assigning an encrypted
 * string to the write-only XML property. That setter decrypts the string with Cipher and parses it
 * as XML. It then walks the root's children and writes the values straight into the backing
 * fields, so the per-field setter checks never run during a load. The public setters store a value
 * only when it differs from the current one, and most of them throw on null. Only the line-item
 * list is reset on each load, so header and power values missing from a later document keep their
 * earlier values.
 */
using System;

using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lorriria.CSharp_Encryption_Util;
using Xamarin.Forms;

namespace Vallador.DataModels
{
    
    /// <summary>
    /// Order header, power data and line items for one FO, filled from an encrypted XML string.
    /// </summary>
    public class OrderDetails
    {
        #region Variable Declarations

        /// <summary>
        /// Header backing fields: each stays null until a load supplies its element or the matching
        /// setter is called, so consumers can see null rather than an empty string.
        /// </summary>
        private string _IPName;
        private string _ShipToName;
        private string _SerialNumber;
        private string _ShipDate;
        private string _PONumber;

        /// <summary>
        /// Power backing fields, filled from the Power section; they are null until the section and
        /// field appear.
        /// </summary>
        private string _Model;
        private string _Length;
        private string _OAW;
        private string _FO;

        /// <summary>
        /// Stays null until XML or LineItems is assigned, so the getter can return null on a new
        /// instance.
        /// </summary>
        private ObservableCollection<LineItem> _LineItems;

        #endregion

        #region Properties

        public string IPName
        {
            set
            {
                // Unlike the other setters, a null value is caught here and stored as "Not Found"
                // rather than thrown.
                try
                {
                    if (!value.Equals(_IPName))
                        _IPName = value;
                }
                catch
                {
                    _IPName = "Not Found";
                }

            }
            get
            {
                return _IPName;
            }
        }
        public string FO
        {
            set
            {
                // Throws on null, since Equals is called on the incoming value.
                if (!value.Equals(_FO))
                    _FO = value;
            }
            get
            {
                return _FO;
            }
        }

        public string ShipToName
        {
            set
            {
                // Same pattern as FO: a null value throws NullReferenceException out of the setter
                // and leaves the field unchanged, and an equal value is simply not reassigned.
                if (!value.Equals(_ShipToName))
                    _ShipToName = value;
            }
            get
            {
                return _ShipToName;
            }
        }
        public string SerialNumber
        {
            set
            {
                if (!value.Equals(_SerialNumber))
                    _SerialNumber = value;
            }
            get
            {
                return _SerialNumber;
            }
        }
        public string ShipDate
        {
            set
            {
                if (!value.Equals(_ShipDate))
                    _ShipDate = value;
            }
            get
            {
                return _ShipDate;
            }
        }
        public string PONumber
        {
            set
            {
                if (!value.Equals(_PONumber))
                    _PONumber = value;
            }
            get
            {
                return _PONumber;
            }
        }
        public string Model
        {
            set
            {
                if (!value.Equals(_Model))
                    _Model = value;
            }
            get
            {
                return _Model;
            }
        }
        public string Length
        {
            set
            {
                if (!value.Equals(_Length))
                    _Length = value;
            }
            get
            {
                return _Length;
            }
        }
        public string OAW
        {
            set
            {
                if (!value.Equals(_OAW))
                    _OAW = value;
            }
            get
            {
                return _OAW;
            }
        }

        public ObservableCollection<LineItem> LineItems
        {
            set
            {
                // A null collection throws; the XML setter writes the field directly and bypasses
                // this setter.
                if (!value.Equals(_LineItems))
                    _LineItems = value;
            }
            get
            {
                return _LineItems;
            }
        }

        /// <summary>
        /// Write-only: there is no getter, and the encrypted string is not kept, only the values
        /// parsed from it.
        /// </summary>
        public string XML
        {
            set
            {
                try
                {
                    // Holds the root's direct children, the only level where FO and OrderData are
                    // looked for.
                    IEnumerable<XElement> elements;
                    // The incoming string is decrypted with Cipher before parsing; plain XML will
                    // fail here and fall into the catch.
                    XDocument xmlDoc = XDocument.Load(XmlReader.Create(new StringReader(new Cipher().Decrypt(value)), new XmlReaderSettings()));
                    // Elements().Elements() skips the root element without checking its name. For
                    // example, <Order><FO>123</FO><OrderData>…</OrderData></Order> yields the FO
                    // and OrderData elements.
                    elements = xmlDoc.Elements().Elements();

                    // The line-item list is replaced before parsing, so a second load never
                    // appends to the first.
                    this._LineItems = new ObservableCollection<LineItem>();

                    foreach (XElement element in elements)
                    {
                        // Matching uses LocalName, so namespaces are ignored. If FO appears twice,
                        // the last value wins. If OrderData appears twice, both are processed and
                        // their line items accumulate, because the list is reset only once before
                        // this loop.
                        if (element.Name.LocalName == "FO")
                            this._FO = element.Value;
                        else if (element.Name.LocalName == "OrderData")
                        {
                            // Sections are matched by name; unknown sections and unknown fields
                            // inside known ones are skipped.
                            foreach (XElement section in element.Elements())
                            {
                                IEnumerable<XElement> NodeElements = section.Elements();
                                // A section name that appears more than once is processed each
                                // time, and a later Header or Power field overwrites an earlier
                                // one.
                                switch (section.Name.LocalName)
                                {
                                    case ("Header"):
                                        foreach (XElement node in NodeElements)
                                        {
                                            switch (node.Name.LocalName)
                                            {
                                                // The XML's DistName element feeds IPName.
                                                case ("DistName"):

                                                    // XElement.Value is never null; it is the
                                                    // concatenated text of all descendants, so an empty
                                                    // element stores an empty string, and an element
                                                    // with children stores their joined text.
                                                    this._IPName = node.Value;
                                                    break;
                                                case ("ShipToName"):

                                                    this._ShipToName = node.Value;
                                                    break;
                                                case ("SerialNumber"):

                                                    this._SerialNumber = node.Value;
                                                    break;
                                                case ("ShipDate"):

                                                    this._ShipDate = node.Value;
                                                    break;
                                                case ("PONumber"):

                                                    this._PONumber = node.Value;
                                                    break;
                                            }
                                        }
                                        break;
                                    case ("Power"):
                                        foreach (XElement node in NodeElements)
                                        {
                                            switch (node.Name.LocalName)
                                            {
                                                case ("Model"):

                                                    // The Power section's Model is separate from the
                                                    // per-item Model read inside LineItems.
                                                    this._Model = node.Value;
                                                    break;
                                                case ("Length"):

                                                    this._Length = node.Value;
                                                    break;
                                                case ("OAW"):
                                                    this._OAW = node.Value;
                                                    break;
                                            }
                                        }
                                        break;
                                    case ("LineItems"):


                                        // Each child of LineItems becomes one LineItem, even if it
                                        // has none of the expected fields.
                                        foreach (XElement itemElement in NodeElements)
                                        {
                                            // Only direct children of each item element are
                                            // examined; deeper nesting is read only through Value.
                                            IEnumerable<XElement> itemFields = itemElement.Elements();
                                            // These start as empty strings, so a field absent from
                                            // an item reaches LineItem as an empty string and
                                            // never as null.
                                            string sequence = string.Empty;
                                            string qty = string.Empty;
                                            string desc = string.Empty;
                                            string model = string.Empty;
                                            foreach (XElement node in itemFields)
                                            {
                                                // A repeated field within one item overwrites the
                                                // earlier one, so the last occurrence wins.
                                                switch (node.Name.LocalName)
                                                {
                                                    case ("Sequence"):

                                                        sequence = node.Value;
                                                        break;
                                                    case ("Qty"):

                                                        qty = node.Value;
                                                        break;
                                                    case ("Description"):

                                                        desc = node.Value;
                                                        break;
                                                    case ("Model"):
                                                        model = node.Value;
                                                        break;
                                                }
                                            }
                                            // A line item is added even when every field is empty.
                                            LineItem oItem = new LineItem(sequence, qty, desc, model);
                                            // Items are added in document order, not sorted by
                                            // Sequence. For example, items with Sequence 2 then 1
                                            // stay in that order in the list.
                                            this._LineItems.Add(oItem);
                                        }

                                        break;
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are written to the console and passed on to the caller.
                    Console.WriteLine(ex.Message + "|" + ex.InnerException?.Message);
                    // Decryption and parsing happen before _LineItems is replaced, so a failure at
                    // that stage leaves the object exactly as it was. The bare throw passes the
                    // original exception and stack trace to the caller.
                    throw;
                }
            }
        }
        #endregion
    }
}
