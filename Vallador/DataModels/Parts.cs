/*
 * Keeps the list of spare parts shown to the user. LoadData(string) passes its input through
 * Cipher.Decrypt, parses the result as XML and rebuilds Items from it, while the parameterless
 * LoadData appends three fixed parts. Both paths set IsDataLoaded, whose setter is private, so
 * only these loads can mark the list as loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using Lorriria.CSharp_Encryption_Util;
using Xamarin.Forms;


namespace Vallador.DataModels
{
public class Parts
    {

        public Parts()
        {
            // Items is assigned only here, since its setter is private, so callers always see this
            // one collection and only its contents change.
            Items = new ObservableCollection<Part>();
        }

        private bool _isDataLoaded;

        private ObservableCollection<Part> _items;
        public ObservableCollection<Part> Items
        {
            get
            {
                return _items;
            }
            private set
            {
                _items = value;
            }
        }

        private string _sampleProperty = "Sample Runtime Property Value";
        public string SampleProperty
        {
            get
            {
                return _sampleProperty;
            }
            set
            {
                if (!value.Equals(_sampleProperty))
                {
                    _sampleProperty = value;
                    NotifyPropertyChanged("SampleProperty");
                }
            }
        }
        public bool IsDataLoaded
        {
            get
            {
                return _isDataLoaded;
            }
            private set
            {
                _isDataLoaded = value;
            }
        }

        // created for reading the encrypted xml data into the part objects
        public void LoadData(string encryptedData)
        {
            Part tempPart = null;
            Cipher myCipher = new Cipher();

            string decryptedData = myCipher.Decrypt(encryptedData);

            // The list is cleared before parsing, so a parse or conversion error below leaves it
            // partly filled rather than holding the previous parts.
            Items.Clear();

            // Expected layout: a root element whose PartData children each hold one element per
            // part, and each part element's children are the fields. Other root children are
            // skipped, and neither the root nor the part element names are checked.
            foreach (XElement element in XDocument.Load(XmlReader.Create(new StringReader(decryptedData), new XmlReaderSettings())).Elements().Elements())
            {
                if (element.Name == "PartData")
                {
                        foreach (XElement partElement in element.Elements())
                        {
                            tempPart = new Part();
                            // Only element children are read, so whitespace or a comment under
                            // a part element is skipped.
                            foreach (XElement partChildElement in partElement.Elements())
                            {
                                switch (partChildElement.Name.LocalName)
                                {
                                    case "PartNumber":
                                        tempPart.PartNumber = partChildElement.Value;
                                        break;
                                    case "Description":
                                        tempPart.Description = partChildElement.Value;
                                        break;
                                    case "QtyOnOrder":
                                        // Text that is not a number throws FormatException, which
                                        // is not caught here and ends the whole load.
                                        tempPart.QtyOnOrder = Convert.ToDouble(partChildElement.Value, CultureInfo.InvariantCulture);
                                        break;
                                    case "RecommendedSpare":
                                        tempPart.RecommendedSpare = partChildElement.Value;
                                        break;
                                    case "UnitOfMeasure":
                                        tempPart.UnitOfMeasure = partChildElement.Value;
                                        break;
                                    case "UnitPrice":
                                        tempPart.UnitPrice = partChildElement.Value;
                                        break;
                                    case "FO":
                                        tempPart.FO = partChildElement.Value;
                                        break;
                                }
                            }
                            // A part is added even when none of its children matched, so a part
                            // element without known fields becomes a Part with null fields.
                            // LeadTime is not read on this path.
                            Items.Add(tempPart);
                        }
                }

            }

            IsDataLoaded = true;

        }

        // for creating test data...
        public void LoadData()
        {

            // Parts are appended without clearing, so calling this twice lists each fixed part
            // twice.
            Items.Add(new Part
            {
                PartNumber = "B-1982",
                Description = "Roller",
                QtyOnOrder = 52,
                RecommendedSpare = "6",
                UnitOfMeasure = "EA",
                UnitPrice = "50000",
                FO = "123456"
            });

            Items.Add(new Part
            {
                PartNumber = "B-1983",
                Description = "Steel Roller",
                QtyOnOrder = 52,
                RecommendedSpare = "6",
                UnitOfMeasure = "EA",
                UnitPrice = "50000",
                FO = "123456",
            });
            Items.Add(new Part
            {
                PartNumber = "B-19",
                Description = "Stuff",
                QtyOnOrder = 52,
                RecommendedSpare = "6",
                UnitOfMeasure = "EA",
                UnitPrice = "50000",
                FO = "123456",
            });

            IsDataLoaded = true;
        }
        private void NotifyPropertyChanged(string propertyName)
        {


        }
    }    
}
