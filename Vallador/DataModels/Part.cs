/*
 * Holds one spare part's fields and converts them to and from a small XML document. Each public
 * property setter stores a new value only when it differs from the stored one, and then calls
 * NotifyPropertyChanged. The XML getter writes every field under a Part root, including the lead
 * time. The XML setter reads the same element names straight back into the backing fields,
 * bypassing the setters. A lead time reaches this object only through the XML setter, since no
 * property exposes it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Xml;


namespace Vallador.DataModels
{
    public class Part
    {
        private string _PartNumber;
        public string PartNumber
        {
            get
            {
                return _PartNumber;
            }
            set
            {
                // The value must not be null: Equals is called on it, so assigning null throws
                // before anything is stored. The same holds for each string property below.
                if (!value.Equals(_PartNumber))
                {
                    _PartNumber = value;
                    NotifyPropertyChanged("PartNumber");
                }
            }
        }
        private string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (!value.Equals(_Description))
                {
                    _Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        private double _QtyOnOrder;
        public double QtyOnOrder
        {
            get
            {
                return _QtyOnOrder;
            }
            set
            {
                // double.Equals compares exact values, so even a tiny numeric change is stored. It
                // also treats NaN as equal to NaN, so assigning NaN a second time stores nothing.
                if (!value.Equals(_QtyOnOrder))
                {
                    _QtyOnOrder = value;
                    NotifyPropertyChanged("QtyOnOrder");
                }
            }
        }

        private string _RecommendedSpare;
        public string RecommendedSpare
        {
            get
            {
                return _RecommendedSpare;
            }
            set
            {
                if (!value.Equals(_RecommendedSpare))
                {
                    _RecommendedSpare = value;
                    NotifyPropertyChanged("RecommendedSpare");
                }
            }
        }

        private string _UnitPrice;
        public string UnitPrice
        {
            get
            {
                return _UnitPrice;
            }
            set
            {
                if (!value.Equals(_UnitPrice))
                {
                    _UnitPrice = value;
                    NotifyPropertyChanged("UnitPrice");
                }
            }
        }

        private string _UnitOfMeasure;
        public string UnitOfMeasure
        {
            get
            {
                return _UnitOfMeasure;
            }
            set
            {
                if (!value.Equals(_UnitOfMeasure))
                {
                    _UnitOfMeasure = value;
                    NotifyPropertyChanged("UnitOfMeasure");
                }
            }
        }
        private string _FO;
        public string FO
        {
            get
            {
                return _FO;
            }
            set
            {
                if (!value.Equals(_FO))
                {
                    _FO = value;
                    NotifyPropertyChanged("FO");
                }
            }
        }

        /// <summary>
        /// This field is filled only by the XML setter and read only by the XML getter.
        /// </summary>
        private string _LeadTime;

        public string XML
        {
            get
            {
                string strXML = null;

                try
                {
                    StringBuilder objStringBuilder = new StringBuilder();
                    XmlWriterSettings objSettings = new XmlWriterSettings();

                    // With the declaration omitted, WriteStartDocument adds no text, so the result
                    // begins at the Part element.
                    objSettings.OmitXmlDeclaration = true;
                    objSettings.Indent = true;

                    XmlWriter objWriter = XmlWriter.Create(objStringBuilder, objSettings);

                    objWriter.WriteStartDocument();

                    objWriter.WriteStartElement("Part");

                    objWriter.WriteStartElement("PartNumber");
                    // A null string value is written as an empty element.
                    objWriter.WriteValue(_PartNumber);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("Description");
                    objWriter.WriteValue(_Description);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("QtyOnOrder");
                    // XmlWriter writes the double in XML Schema form, independent of the current
                    // culture; for example, 2.5 becomes "2.5" even where the local decimal
                    // separator is a comma.
                    objWriter.WriteValue(_QtyOnOrder);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("RecommendedSpare");
                    objWriter.WriteValue(_RecommendedSpare);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("UnitPrice");
                    objWriter.WriteValue(_UnitPrice);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("UnitOfMeasure");
                    objWriter.WriteValue(_UnitOfMeasure);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("LeadTime");
                    objWriter.WriteValue(_LeadTime);
                    objWriter.WriteEndElement();

                    objWriter.WriteStartElement("FO");
                    objWriter.WriteValue(_FO);
                    objWriter.WriteEndElement();

                    objWriter.WriteEndElement();

                    objWriter.WriteEndDocument();

                    objWriter.Flush();

                    strXML = objStringBuilder.ToString();
                }
                catch
                {
                    // Any writer failure yields null rather than a partial string.
                    strXML = null;
                }

                return strXML;
            }
            set
            {
                try
                {
                    double tempDouble;
                    // Only the root element's direct children are read, and the root's own name is
                    // not checked. An empty or malformed string throws here and is handled by the
                    // catch below.
                    XElement xmlBase = XDocument.Load(XmlReader.Create(new StringReader(value), new XmlReaderSettings())).Elements().First();

                    foreach (XElement xmlField in xmlBase.Elements())
                    {
                        // Unknown element names are ignored, and fields with no matching element
                        // keep their previous values, so a partial document updates only what it
                        // contains.
                        switch (xmlField.Name.LocalName)
                        {
                            case "PartNumber":
                                // Fields are assigned directly, so these values skip the setters'
                                // change check and their NotifyPropertyChanged call.
                                _PartNumber = xmlField.Value;
                                break;
                            case "Description":
                                _Description = xmlField.Value;
                                break;
                            case "QtyOnOrder":
                                // Read invariantly, as the XML getter writes it; unparsable text
                                // becomes 0.
                                if (double.TryParse(xmlField.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out tempDouble))
                                {
                                    _QtyOnOrder = tempDouble;
                                }
                                else
                                {
                                    _QtyOnOrder = 0;
                                }

                                break;
                            case "RecommendedSpare":
                                _RecommendedSpare = xmlField.Value;
                                break;
                            case "UnitOfMeasure":
                                _UnitOfMeasure = xmlField.Value;
                                break;
                            case "UnitPrice":
                                _UnitPrice = xmlField.Value;
                                break;
                            case "LeadTime":
                                _LeadTime = xmlField.Value;
                                break;
                            case "FO":
                                _FO = xmlField.Value;
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch
                {
                    // On any failure every string field is cleared, including ones already read
                    // from this document, while _QtyOnOrder keeps its current value.
                    _PartNumber = null;
                    _Description = null;
                    _RecommendedSpare = null;
                    _UnitOfMeasure = null;
                    _UnitPrice = null;
                    _FO = null;
                    _LeadTime = null;
                }
            }
        }
        public delegate void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e);

        private void NotifyPropertyChanged(string propertyName)
        {


        }
    }
}
