/*
 * A tabbed page fetches an order's spare-parts XML from the service manager, either directly by FO
 * or by first turning a serial number into an encrypted FO and decrypting it. The same XML feeds
 * an OrderDetails model and a Parts model, which fill the header labels, the order-line controls
 * and the parts list. searchType and searchCriteria must be set before CallOnAppearing runs. If
 * either is null, or no XML comes back, the page pops to the root. Tapping a part opens a part
 * page loaded with that part's XML.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Vallador.DataModels;
using Vallador.Controls;

namespace Vallador.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmOrderInfo : TabbedPage
    {

        /// <summary>
        /// Both models are rebuilt on each load that returns XML.
        /// </summary>
        private OrderDetails OrderData;
        private Parts PartData;

        /// <summary>
        /// Only "FO" and "Serial" are handled; any other value leaves the XML null, so the page
        /// returns to the root.
        /// </summary>
        public string searchType { get; set; }
        public string searchCriteria { get; set; }

        public frmOrderInfo()
        {
            InitializeComponent();
            // Until a caller sets both values, LoadData navigates back instead of loading.
            searchCriteria = null; searchType = null;
        }

        /// <summary>
        /// Calls OnAppearing and then loads the data; a failed load shows an alert and leaves the
        /// labels blank.
        /// </summary>
        public void CallOnAppearing()
        {
            try
            {
                this.OnAppearing();
                LoadData();
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        private void LoadData()
        {
            try
            {
                if ((searchCriteria != null) && (searchType != null))
                {
                    string XML_Data = null;
                    switch (searchType)
                    {
                        case "FO":
                            XML_Data = App.ServiceManager.GetFOSparePartsList(searchCriteria);
                            break;
                        case "Serial":
                            // The serial lookup returns the FO in encrypted form, so it is
                            // decrypted before being used as the key for the parts list.
                            string FOEncoded = App.ServiceManager.GetFOFromSerial(this.searchCriteria);
                            Lorriria.CSharp_Encryption_Util.Cipher cipher = new Lorriria.CSharp_Encryption_Util.Cipher();
                            string FODecoded = cipher.Decrypt(FOEncoded);
                            XML_Data = App.ServiceManager.GetFOSparePartsList(FODecoded);
                            break;
                    }

                    if (XML_Data != null)
                    {
                        OrderData = new OrderDetails();
                        PartData = new Parts();

                        // Both models receive the identical XML string, so header fields and parts
                        // come from one response.
                        OrderData.XML = XML_Data;
                        PartData.LoadData(XML_Data);

                        WriteOrderDataToControls(OrderData, PartData);

                    }
                    else
                    {
                        //back to the Home Page
                        Navigation.PopToRootAsync();
                    }

                }
                else
                {
                    //back to the Home Page
                    Navigation.PopToRootAsync();
                }

            }
            catch (Exception ex)
            {
                // A failed service call or decrypt ends here, and the labels keep whatever they
                // showed before.
                DisplayAlert("Unable to load order", ex.Message, "OK");
            }
        }

        private void WriteOrderDataToControls(DataModels.OrderDetails O_Data, DataModels.Parts P_Data)
        {
            try
            {
                if (OrderData != null)
                {
                    this.txtIPName.Text = O_Data.IPName;
                    this.txtFO.Text = O_Data.FO;
                    this.txtLength.Text = O_Data.Length;
                    this.txtModel.Text = O_Data.Model;
                    this.txtOAW.Text = O_Data.OAW;
                    this.txtPONum.Text = O_Data.PONumber;
                    this.txtShipDate.Text = O_Data.ShipDate;
                    this.txtShipTo.Text = O_Data.ShipToName;

                    // Each line item appends a new control, and earlier children of slOrderData
                    // are not removed.
                    foreach (DataModels.LineItem LI in O_Data.LineItems)
                    {
                        ctrlOrderLine ctrl = new ctrlOrderLine(LI);
                        slOrderData.Children.Add(ctrl);
                    }
                }
                lvPartList.ItemsSource = P_Data.Items;
            }
            catch (Exception ex)
            {

            }
        }



        private void LvPartList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Just Nab the Part
            string XML_Data = ((Part)e.Item).XML;

            frmPartInfo frm = new frmPartInfo();
            // The part page is loaded before it is pushed, so it appears with its data already in
            // place.
            frm.Load(false, XML_Data);
            Navigation.PushAsync(frm);
        }
    }
}
