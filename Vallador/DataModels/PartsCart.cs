/*
 * Keeps the parts wish list as CartItem lines, and AddPart treats part number plus FO as a line's
 * key. AddPart merges a repeated part into its existing line, DeletePart removes one line, and
 * FONumbers, FOItems and GetPart build grouped or filtered views from Clone results. The XML
 * getter and LoadData(string) share one element layout. SaveCart writes the getter's text to
 * isolated storage, and OpenCart feeds the stored text back through LoadData. CSVString renders
 * the same lines as spreadsheet text with a title block and a header row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using System.IO.IsolatedStorage;
using Xamarin.Forms;

namespace Vallador.DataModels
{
    public class PartsCart
    {
        public PartsCart()
        {
            Items = new ObservableCollection<CartItem>();
        }

        private ObservableCollection<CartItem> _items;
        public ObservableCollection<CartItem> Items
        {
            get
            {
                return _items;
            }
            set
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
                }
            }
        }

        private bool _isDataLoaded;
        public bool IsDataLoaded
        {
            get
            {
                return _isDataLoaded;
            }
            set
            {
                this._isDataLoaded = value;
            }
        }


        /// <summary>
        /// Groups lines by FO in order of first appearance, keeping line order inside each group.
        /// Example: lines with FO A, B, A give two groups, A holding the first and third lines and
        /// B the second. FO values are compared with string ==, so lines with a null FO share one
        /// group. The groups hold Clone results, and a new collection is built on every read.
        /// </summary>
        public ObservableCollection<PartsByFO> FONumbers
        {
            get
            {
                ObservableCollection<PartsByFO> result = null;
                bool found;
                CartItem newItem = null;
                result = new ObservableCollection<PartsByFO>();

                foreach (CartItem item in _items)
                {
                    found = false;
                    foreach (PartsByFO fo in result)
                    {
                        if (fo.FO == item.FO)
                        {
                            found = true;
                            newItem = item.Clone();
                            fo.Items.Add(newItem);
                            break;
                        }
                    }

                    if (!found)
                    {
                        // The first line of an FO starts a new group.
                        newItem = item.Clone();
                        result.Add(new PartsByFO(newItem.FO, newItem));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the Clone result of every line whose FO equals the argument, in cart order. An
        /// FO with no lines gives an empty collection, never null.
        /// </summary>
        public ObservableCollection<CartItem> FOItems(string FO)
        {
            ObservableCollection<CartItem> result = null;
            CartItem newItem = null;

            result = new ObservableCollection<CartItem>();

            foreach (CartItem item in _items)
            {
                if (item.FO == FO)
                {
                    newItem = item.Clone();
                    result.Add(newItem);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first line from FOItems with a matching part number, or null when none
        /// matches. The result therefore comes from Clone, not from Items itself.
        /// </summary>
        public CartItem GetPart(string FO, string PartNumber)
        {
            ObservableCollection<CartItem> parts = FOItems(FO);
            CartItem result = null;

            foreach (CartItem part in parts)
            {
                if (part.PartNumber == PartNumber)
                {
                    result = part;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        /// Sums dblAmount over all lines; an empty cart totals 0.
        /// </summary>
        public double CartTotal
        {
            get
            {
                double result = 0;

                foreach (CartItem i in _items)
                {
                    result += i.dblAmount;
                }

                return result;
            }
        }


        /// <summary>
        /// Replaces the lines with those read from XML in the layout the XML getter writes. Items
        /// is cleared first, so a parse or number error partway through leaves only the lines read
        /// before it.
        /// </summary>
        public void LoadData(string XMLString)
        {
            CartItem newItem;
            this.Items.Clear();

            // Reads the root's children named Part; the root's own name is not checked.
            foreach (XElement element in XDocument.Load(XmlReader.Create(new StringReader(XMLString), new XmlReaderSettings())).Elements().Elements())
            {

                if (element.Name == "Part")
                {
                    newItem = new CartItem();

                    foreach (XElement childElement in element.Elements())
                    {

                        switch (childElement.Name.LocalName)
                        {
                            case "PartNumber":
                                newItem.PartNumber = childElement.Value;
                                break;
                            case "Description":
                                newItem.Description = childElement.Value;
                                break;
                            case "OrderQty":
                                // Read invariantly, as the XML getter writes them.
                                newItem.OrderQty = Convert.ToDouble(childElement.Value, CultureInfo.InvariantCulture);
                                break;
                            case "UnitPrice":
                                newItem.UnitPrice = childElement.Value;
                                break;
                            case "FO":
                                newItem.FO = childElement.Value;
                                break;
                            case "QtyOnOrder":
                                newItem.QtyOnOrder = Convert.ToDouble(childElement.Value, CultureInfo.InvariantCulture);
                                break;
                            case "RecommendedSpare":
                                newItem.RecommendedSpare = childElement.Value;
                                break;
                            // The unit of measure is stored under the UoM tag, matching what the
                            // XML getter writes.
                            case "UoM":
                                newItem.UnitOfMeasure = childElement.Value;
                                break;
                            default:
                                break;
                        }
                    }

                    // Lines without a part number are dropped, so a line saved with an empty
                    // PartNumber does not come back on load.
                    if (!string.IsNullOrEmpty(newItem.PartNumber))
                    {
                        this.Items.Add(newItem);
                    }
                }

            }
            IsDataLoaded = true;
        }

        /// <summary>
        /// A line matches only on both part number and FO, so the same part under two FOs stays as
        /// two lines. Example: adding 3 of a part that already has OrderQty 2 on that FO leaves one
        /// line with 5, and that line's other fields are not updated. Quantity is not checked, so
        /// zero or negative values are added as given.
        /// </summary>
        public void AddPart(Part newPart, double Quantity, string ConveyorID)
        {
            bool found = false;
            CartItem item = null;

            foreach (CartItem i in _items)
            {
                if (i.PartNumber == newPart.PartNumber && i.FO == ConveyorID)
                {
                    found = true;
                    item = i;
                    break;
                }
            }

            if (found)
            {
                item.OrderQty += Quantity;
            }
            else
            {
                // If any assignment or the Add throws, the exception is swallowed and the cart is
                // left unchanged.
                try
                {
                    item = new CartItem { OrderQty = Quantity, Description = newPart.Description, PartNumber = newPart.PartNumber };
                    // A part with a null price is stored as the text "0"; an empty string is kept
                    // as it is.
                    if (newPart.UnitPrice != null)
                    {
                        item.UnitPrice = newPart.UnitPrice;
                    }
                    else
                    {
                        item.UnitPrice = "0";
                    }

                    item.FO = ConveyorID;
                    item.QtyOnOrder = newPart.QtyOnOrder;
                    item.RecommendedSpare = newPart.RecommendedSpare;
                    item.UnitOfMeasure = newPart.UnitOfMeasure;
                    _items.Add(item);
                }
                catch (Exception)
                {
                }
            }
        }

        public void DeletePart(string OrderNumber, string partNumber)
        {
            foreach (CartItem i in _items)
            {
                if (i.FO == OrderNumber && i.PartNumber == partNumber)
                {
                    // Only the first line matching both FO and part number is removed. The break
                    // is required because continuing to enumerate Items after Remove would throw,
                    // since the collection has changed.
                    _items.Remove(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes a Cart root with one Part element per line, with the fields in a fixed order. Any
        /// writer failure returns null, which SaveCart checks before it touches the stored file.
        /// </summary>
        public string XML
        {
            get
            {
                string strXML = null;
                XmlWriter objWriter = null;
                StringBuilder objStringBuilder = null;

                try
                {
                    objStringBuilder = new StringBuilder();
                    XmlWriterSettings objSettings = new XmlWriterSettings();

                    objSettings.OmitXmlDeclaration = true;
                    objSettings.Indent = true;

                    objWriter = XmlWriter.Create(objStringBuilder, objSettings);

                    objWriter.WriteStartDocument();

                    objWriter.WriteStartElement("Cart");

                    foreach (CartItem part in Items)
                    {
                        // Lines with a null PartNumber are skipped, but a line with an empty one
                        // is still written.
                        if (part.PartNumber != null)
                        {
                            objWriter.WriteStartElement("Part");

                            objWriter.WriteStartElement("PartNumber");
                            objWriter.WriteValue(part.PartNumber);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("Description");
                            objWriter.WriteValue(part.Description);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("OrderQty");
                            // Doubles are written in XML Schema form, independent of the current
                            // culture, which matches the invariant reading in LoadData.
                            objWriter.WriteValue(part.OrderQty);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("UnitPrice");
                            objWriter.WriteValue(part.UnitPrice);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("UoM");
                            // A null unit of measure or recommended spare is written as an
                            // empty element.
                            objWriter.WriteValue(part.UnitOfMeasure);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("RecommendedSpare");
                            objWriter.WriteValue(part.RecommendedSpare);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("QtyOnOrder");
                            objWriter.WriteValue(part.QtyOnOrder);
                            objWriter.WriteEndElement();

                            objWriter.WriteStartElement("FO");
                            objWriter.WriteValue(part.FO);
                            objWriter.WriteEndElement();

                            objWriter.WriteEndElement();
                        }
                    }

                    objWriter.WriteEndElement();

                    objWriter.WriteEndDocument();

                    objWriter.Flush();

                    strXML = objStringBuilder.ToString();
                }
                catch
                {
                    strXML = null;
                }

                return strXML;
            }
        }

        public void SaveCart()
        {
            StreamWriter streamWriter = null;
            string XMLString = null;
            // Uses the application's user-scoped isolated store. The file name must match the one
            // OpenCart reads.
            IsolatedStorageFile myIsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            string fileName = "Wish List.xml";

            // Written out before the saved file is touched, so a list that cannot be written
            // keeps the last saved one.
            XMLString = this.XML;
            if (XMLString == null)
            {
                throw new InvalidOperationException("The Wish List could not be written.");
            }

            // The old file is deleted and a new one created, so the saved content is exactly the
            // latest XML.
            if (myIsolatedStorageFile.FileExists(fileName))
            {
                myIsolatedStorageFile.DeleteFile(fileName);
            }

            IsolatedStorageFileStream myIsolatedStorageFileStream = myIsolatedStorageFile.CreateFile(fileName);
            streamWriter = new StreamWriter(myIsolatedStorageFileStream);

            streamWriter.Write(XMLString);

            streamWriter.Flush();

            // Closing the writer also flushes and closes its underlying stream; the stream calls
            // below run after that.
            streamWriter.Close();
            streamWriter.Dispose();

            myIsolatedStorageFileStream.Close();
            myIsolatedStorageFileStream.Dispose();
        }

        public void OpenCart()
        {
            StreamReader streamReader = null;
            string XMLString = null;

            IsolatedStorageFile myIsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            string fileName = "Wish List.xml";

            // With no saved file, the method returns and leaves Items as it is instead of clearing
            // it.
            if (myIsolatedStorageFile.FileExists(fileName))
            {
                var isoFileStream = new IsolatedStorageFileStream(fileName, System.IO.FileMode.Open, myIsolatedStorageFile);
                streamReader = new StreamReader(isoFileStream);
                XMLString = streamReader.ReadToEnd();

                streamReader.Close();
                streamReader.Dispose();
                isoFileStream.Close();
                isoFileStream.Dispose();

                // Parsing starts only after the file is closed, and any error from LoadData
                // reaches the caller.
                LoadData(XMLString);
            }
        }

        /// <summary>
        /// Appends three fixed lines, each under a different FO, without clearing Items.
        /// </summary>
        public void LoadData()
        {
            Items.Add(new CartItem
            {
                PartNumber = "B-1982",
                Description = "Roller",
                OrderQty = 52,
                UnitPrice = "50000",
                FO = "123456"
            });

            Items.Add(new CartItem
            {
                PartNumber = "B-1983",
                Description = "Steel Roller",
                OrderQty = 52,
                UnitPrice = "50000",
                FO = "987654",
            });
            Items.Add(new CartItem
            {
                PartNumber = "B-19",
                Description = "Stuff",
                OrderQty = 52,
                UnitPrice = "50000",
                FO = "55555",
            });

            IsDataLoaded = true;
        }


        /// <summary>
        /// Builds a two-line title, a blank line, a seven-column header row and one row per line,
        /// each ending with Environment.NewLine. Values pass through PrepForCSV, so a comma inside
        /// a value stays within one quoted field.
        /// </summary>
        public string CSVString
        {

            get
            {
                string result = "";

                result += "Lorriria Parts Wish List" + Environment.NewLine;
                result += "List generated by the Lorriria Toolbox App" + Environment.NewLine + Environment.NewLine;


                result += PrepForCSV("Factory Order Number") + ",";
                result += PrepForCSV("Lorriria Part Number") + ",";
                result += PrepForCSV("Part Description") + ",";
                result += PrepForCSV("Unit of Measure") + ",";
                result += PrepForCSV("Quantity Requested") + ",";
                result += PrepForCSV("Quantity on Factory Order") + ",";
                result += PrepForCSV("Recommended On Hand Quantity");                              
                
                result += Environment.NewLine;

                foreach (CartItem item in Items)
                {
                    result += PrepForCSV(item.FO) +",";
                    // The part number is written as = followed by the quoted text, for example
                    // ="B-1982", so a spreadsheet evaluates it as a text formula and shows it
                    // unaltered. An empty part number leaves just the = sign.
                    result += "=" + PrepForCSV(item.PartNumber) + ",";
                    result += PrepForCSV(item.Description) + ",";
                    result += PrepForCSV(item.UnitOfMeasure) + ",";
                    // ToString uses the current culture, so 1.5 may appear as 1,5; the quotes keep
                    // such a value in one field.
                    result += PrepForCSV(item.OrderQty.ToString()) + ",";
                    result += PrepForCSV(item.QtyOnOrder.ToString()) + ",";
                    result += PrepForCSV(item.RecommendedSpare);                                        
                    
                    result += Environment.NewLine;
                }

                return result;
            }
        }

        /// <summary>
        /// A null or empty value gives an empty, unquoted field. Anything else is quoted with its
        /// inner quotes doubled; for example, 6" Roller becomes "6"" Roller".
        /// </summary>
        private string PrepForCSV(string value)
        {
            string result = null;

            if (string.IsNullOrEmpty(value))
            {
                result = "";
            }
            else
            {
                result = string.Format("\"{0}\"", value.Replace("\"", "\"\""));
            }

            return result;
        }

    }
}
