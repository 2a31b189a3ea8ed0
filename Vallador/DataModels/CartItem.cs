/*
 * Holds one wish-list part as private fields behind properties, works out its money total from
 * OrderQty and the text UnitPrice, and converts the whole part to and from an XML string through
 * the XML property. Every setter except Selected's compares the new value with the old one before
 * writing, while the XML setter writes straight to the fields and skips those checks. Quantities
 * are written by XmlWriter in invariant form and read back with the invariant culture, so a part
 * passed from the XML getter to the setter keeps its quantities. Selected is not part of the XML
 * and is not carried across.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using System.Text;

namespace Vallador.DataModels
{
    
    /// <summary>
    /// One wish-list part; round-trips to a &lt;Part&gt; XML fragment through the XML property.
    /// OrderQty is the wish-list amount; QtyOnOrder is what is already ordered.
    /// </summary>
    public class CartItem
    {
        private string _PartNumber;
        private string _Description;
        /// <summary>
        /// Quantities are doubles, while the price stays as text until an amount is asked for.
        /// </summary>
        private double _OrderQty;
        private string _UnitPrice;
        private string _FO;
        private bool _Selected;
        private double _QtyOnOrder;
        private string _RecommendedSpare;
        private string _UnitOfMeasure;
        private string _LeadTime;
       



        public string PartNumber
        {
            set
            {
                // value.Equals throws on a null value, so these setters reject null instead of
                // clearing the field.
                if (!value.Equals(_PartNumber))
                    _PartNumber = value;

            }
            get
            {
                return _PartNumber;
            }
        }
        public string Description
        {
            set
            {
                if (!value.Equals(_Description))
                    _Description = value;

            }
            get
            {
                return _Description;
            }
        }
        public double OrderQty
        {
            // Double.Equals never throws, so any value is taken, NaN included; the compare only
            // skips a write that would store the same value.
            set
            {
                if (!value.Equals(_OrderQty))
                    _OrderQty = value;

            }
            get
            {
                return _OrderQty;
            }
        }

        public string UnitPrice
        {
            // No numeric check is made here, so a price that is not a number makes both amount
            // properties throw when they are read.
            set
            {
                if (!value.Equals(_UnitPrice))
                    _UnitPrice = value;

            }
            get
            {
                return _UnitPrice;
            }
        }

        public string FO
        {
            set
            {
                if (!value.Equals(_FO))
                    _FO = value;

            }
            get
            {
                return _FO;
            }
        }


        /// <summary>
        /// Unlike the other properties, this setter has no compare. Selected is neither written nor
        /// read by the XML property, so a part rebuilt from XML into a new object has Selected
        /// false.
        /// </summary>
        public bool Selected
        {
            set
            {
                _Selected = value;
            }
            get
            {
                return _Selected;
            }
        }
        /// <summary>
        /// Display total; a UnitPrice of exactly "0" shows a call-for-pricing message instead of an
        /// amount.
        /// </summary>
        public string strAmount
        {
            get
            {
                string returnValue = null;
                // This is a plain string compare, so only the exact text "0" takes this branch;
                // "0.00" or "00" goes on to the arithmetic and shows $0.00.
                if (UnitPrice == "0")
                {
                    returnValue = "Call Lorriria for Pricing";
                }
                else
                {
                    // For example, OrderQty 3 and UnitPrice "1234.5" give 3703.5, shown as
                    // $3,703.50. The price is parsed with the current culture; a null price
                    // converts to 0, while an empty or non-numeric one throws.
                    returnValue = (this.OrderQty * Convert.ToDouble(this.UnitPrice)).ToString("$#,##0.00");
                }
                return returnValue;
            }
        }
        /// <summary>
        /// No "0" special case here, so a zero price simply gives 0; an empty or non-numeric price
        /// throws.
        /// </summary>
        public double dblAmount
        {
            // The current culture applies here too, whereas the XML setter parses the quantities
            // with the invariant culture and keeps UnitPrice as raw text.
            get
            {
                return this.OrderQty * Convert.ToDouble(this.UnitPrice);
            }
        }

        public string XML
        {
            // Fields whose elements are absent keep their earlier values, so loading into an
            // existing object merges rather than replaces.
            set
            {
                try
                {
                    // Reads the children of the root element, whatever the root is named; unknown
                    // child names are ignored.
                    XDocument doc = XDocument.Load(XmlReader.Create(new StringReader(value), new XmlReaderSettings()));
                    // This is the shared out target for both quantity cases.
                    double d;
                    // Only direct children of the root are seen, and element.Value joins all text
                    // beneath a child, so nested markup is flattened into one string.
                    foreach (XElement element in doc.Elements().Elements())
                    {
                        // Matching is on the local name and is case-sensitive, so a namespaced
                        // PartNumber element still matches but a lowercase partnumber does not.
                        switch (element.Name.LocalName)
                        {
                            case "PartNumber":
                                this._PartNumber = element.Value;
                                break;
                            case "Description":
                                this._Description = element.Value;
                                break;
                            case "QtyOnOrder":
                                // An unparsable quantity is stored as 0 rather than failing the
                                // whole load.
                                if (Double.TryParse(element.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                                {
                                    this._QtyOnOrder = d;
                                }
                                else
                                {
                                    // An empty element also ends up here, since TryParse fails on
                                    // an empty string.
                                    this._QtyOnOrder = 0;
                                }
                                break;
                            case "OrderQty":
                                // NumberStyles.Float allows a sign, a decimal point, an exponent
                                // and surrounding whitespace, but no group separators: "2.5" gives
                                // 2.5, "1e3" gives 1000, and "1,000" fails and becomes 0.
                                if (Double.TryParse(element.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                                {
                                    this._OrderQty = d;
                                }
                                else
                                {
                                    this._OrderQty = 0;
                                }
                                break;
                            case "RecommendedSpare":
                                this._RecommendedSpare = element.Value;
                                break;
                            case "UnitOfMeasure":
                                this._UnitOfMeasure = element.Value;
                                break;
                            case "UnitPrice":
                                // The price is stored verbatim and is parsed only by strAmount and
                                // dblAmount.
                                this._UnitPrice = element.Value;
                                break;
                            case "FO":
                                this._FO = element.Value;
                                break;
                            case "LeadTime":
                                this._LeadTime = element.Value;
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch
                {
                    // On a parse failure only these four fields are reset; quantities and the
                    // other strings keep whatever was read before the error.
                    this._PartNumber = null;
                    this._Description = null;                  
                    this._UnitPrice = null;
                    this._FO = null;
                }

            }
            get
            {
                string xmlValue = null;
                XmlWriterSettings settings = null;
                try
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    settings.Indent = true;
                    // No declaration and indented output, so the text can be embedded in a larger
                    // document and read back by the XML setter.
                    XmlWriter writer = XmlWriter.Create(sb, settings);
                    // Begin write.
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Part");                   
                    writer.WriteStartElement("PartNumber");
                    // Element order does not matter on reading, since the setter matches children
                    // by name.
                    writer.WriteValue(this._PartNumber);
                    writer.WriteEndElement();
                    writer.WriteStartElement("Description");
                    writer.WriteValue(this._Description);
                    writer.WriteEndElement();
                    writer.WriteStartElement("OrderQty");
                    // WriteValue on a double writes the invariant XML Schema form, so 2.5 becomes
                    // "2.5", which the invariant TryParse in the setter reads back unchanged.
                    writer.WriteValue(this._OrderQty);
                    writer.WriteEndElement();
                    writer.WriteStartElement("QtyOnOrder");
                    writer.WriteValue(this._QtyOnOrder);
                    writer.WriteEndElement();
                    writer.WriteStartElement("RecommendedSpare");
                    writer.WriteValue(this._RecommendedSpare);
                    writer.WriteEndElement();
                    writer.WriteStartElement("UnitPrice");
                    writer.WriteValue(this._UnitPrice);
                    writer.WriteEndElement();
                    writer.WriteStartElement("UnitOfMeasure");
                    writer.WriteValue(this._UnitOfMeasure);
                    writer.WriteEndElement();
                    writer.WriteStartElement("LeadTime");
                    writer.WriteValue(this._LeadTime);
                    writer.WriteEndElement();
                    writer.WriteStartElement("FO");
                    writer.WriteValue(this._FO);
                    writer.WriteEndElement();                    
                    // End write.
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // The writer is never closed, so this Flush is what pushes the buffered text
                    // into sb before it is read.
                    writer.Flush();
                    xmlValue = sb.ToString();
                }
                catch
                {
                    // Any write failure yields null instead of throwing to the caller.
                    xmlValue = null;
                }
                return xmlValue;
            }
        }

        public CartItem Clone()
        {
            // Shallow copy; all fields are strings, doubles or a bool, so the copy shares no
            // mutable state.
            return (CartItem)MemberwiseClone();
        }
        public double QtyOnOrder
        {
            set
            {
                // As with OrderQty, Double.Equals cannot throw, so every value is accepted and
                // only an equal one skips the write.
                if (!value.Equals(_QtyOnOrder))
                    _QtyOnOrder = value;

            }
            get
            {
                return _QtyOnOrder;
            }
        }

        public string RecommendedSpare
        {
            set
            {
                if (!value.Equals(_RecommendedSpare))
                    _RecommendedSpare = value;

            }
            get
            {
                return _RecommendedSpare;
            }
        }
        public string UnitOfMeasure
        {
            set
            {
                if (!value.Equals(_UnitOfMeasure))
                    _UnitOfMeasure = value;

            }
            get
            {
                return _UnitOfMeasure;
            }
        }
        public string LeadTime
        {
            set
            {
                if (!value.Equals(_LeadTime))
                    _LeadTime = value;

            }
            get
            {
                return _LeadTime;
            }
        }

    }
}
