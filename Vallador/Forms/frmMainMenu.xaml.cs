using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Vallador.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Media;
using ZXing;
using ZXing.Mobile;

using Xamarin.Essentials;

namespace Vallador.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmMainMenu : ContentPage
    {
        private MainPage RootPage { get => Application.Current.MainPage as MainPage; }
        private Dictionary<int, NavigationPage> MenuPages = new Dictionary<int, NavigationPage>();
        private string ManualsURI;

        public frmMainMenu()
        {
            InitializeComponent();

            try
            {
                ManualsURI = App.ServiceManager.GetIandMURI();
            }
            catch (Exception)
            {
                ManualsURI = "";
            }

            // An empty or missing result and a failed lookup fall back to the default site.
            if (string.IsNullOrEmpty(ManualsURI))
            {
                ManualsURI = "http://www.lorriria.example";
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            bool CameraAvailable;
            ObservableCollection<MainMenuModel> MenuList = new ObservableCollection<MainMenuModel>();

            // Check to see if the system has a camera available.  Depending on the OS version the XamarinEssentials solution
            // may have not worked consistently
            try
            {
                CameraAvailable = CrossMedia.Current.IsCameraAvailable;
            }
            catch (Exception)
            {
                //In the event that there is an exception, something failed.  So just assume no camera is available
                CameraAvailable = false;
            }

            //If we don't hide the scan feature on devices without cameras, the app will crash.
            if (CameraAvailable)
            {
                MenuList.Add(new MainMenuModel { Title = "Scan", Tip = "Scan Lorriria Conveyor Barcode" });
            }

            MenuList.Add(new MainMenuModel { Title = "Order Search", Tip = "Search by Order Number" });
            MenuList.Add(new MainMenuModel { Title = "Wish List", Tip = "View Wish List" });
            MenuList.Add(new MainMenuModel { Title = "I & M Manuals", Tip = "Installation and Maintenance Manuals" });
            MenuList.Add(new MainMenuModel { Title = "About", Tip = "Contact & Support Information" });


            // The list is rebuilt on every appearance, so the camera check runs again and the Scan
            // entry can appear or vanish.
            lstMainMenu.ItemsSource = MenuList;
        }

        /// <summary>
        /// Processes the results of a successful scan
        /// </summary>
        /// <param name="result">The raw scan string returned by the scanner</param>
        protected void HandleScanResult(Result result)
        {
            string OrderNumber = null;
            frmOrderInfo OrderDetails;

            // If we got back a scan
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                //Strip the string back down to the Order Number
                OrderNumber = ParseInputString(result.Text);

                if (string.IsNullOrEmpty(OrderNumber))
                {
                    // The continuation may not run on the UI thread, so the alert is marshalled
                    // to the main thread.
                    Device.BeginInvokeOnMainThread(() => DisplayAlert("Invalid QR Code", "Not a Valid Lorriria Conveyor QR Code", "OK"));
                }
                else
                {
                    OrderDetails = new frmOrderInfo();
                    // "FO" matches the prefix that ParseInputString strips from the scanned text.
                    OrderDetails.searchType = "FO";
                    OrderDetails.searchCriteria = OrderNumber;

                    try
                    {
                        // The continuation may not run on the UI thread, so the navigation calls
                        // are marshalled to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The current top page is popped first, so the order details replace
                            // it instead of stacking above it.
                            Navigation.PopAsync();
                            Navigation.PushAsync(OrderDetails);

                            //This call is necessary to get the frmOrderInfo form to requery when it regains focus.  OnAppearing does not
                            OrderDetails.CallOnAppearing();
                        });
                    }
                    catch (Exception)
                    {
                    }
                }
            }


        }

        /// <summary>
        /// Manages flow depending on what the user selects
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LstMainMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (DetectNetworkConnectivity())
            {
                // This call is not awaited. HandleListViewSelectionAsync catches its own
                // exceptions and reports them in an alert.
                HandleListViewSelectionAsync(sender, e);
            } else
            {
                DisplayAlert("Unable to connect"
                           , "Unable to connect to network.  Please connect to a network and try again."
                           , "OK");
            }
        }

        private async void HandleListViewSelectionAsync(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // The switch keys on the display titles, so each case must match a Title string in
                // OnAppearing exactly. A title that matches no case falls to default and does
                // nothing.
                switch (((MainMenuModel)e.SelectedItem).Title)
                {
                    case "Order Search":
                        await Navigation.PushAsync(new frmOrderSearch());
                        break;

                    case "Wish List":
                        frmWishList WishList = new frmWishList();
                        // The wish list is pushed without the page transition animation.
                        await Navigation.PushAsync(WishList, false);
                        break;

                    case "I & M Manuals":
                        var url = new Uri(ManualsURI);

                        await Browser.OpenAsync(url, new BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            TitleMode = BrowserTitleMode.Hide,
                            PreferredToolbarColor = System.Drawing.Color.Black,
                            PreferredControlColor = System.Drawing.Color.FromArgb(0xff, 0x60, 0x78, 0x61)
                        });
                        break;

                    case "About":
                        await Navigation.PushAsync(new frmAbout());
                        break;

                    case "Scan":
                        MobileBarcodeScanner Scanner = new MobileBarcodeScanner();
                        MobileBarcodeScanningOptions Options = new MobileBarcodeScanningOptions();
                        //We originally selected for Any, but have to limit the selection in our
                        //        environment to QR to avoid error pop ups.  (It manifested on an AMD processor)
                        Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };


                        Scanner.TopText = "Hold the Lorriria QRcode close to the camera";
                        // Warning - This code only seems to work well when called directly from
                        //           a user action.
                        await Scanner.Scan(Options).ContinueWith(t =>
                            {
                                // t.Result rethrows a failed scan as an AggregateException. The
                                // awaited continuation then faults and the catch below shows its
                                // message.
                                HandleScanResult(t.Result);
                            }); 

                        break;


                    default:
                        break;

                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Invalid QR Code", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Try to zero in on the user's connectivity state
        /// </summary>
        /// <returns>True if we think there's connect; false if not</returns>
        private bool DetectNetworkConnectivity()
        {
            bool networkConnected = false;

            try
            {
                // Only full Internet access counts. Local or constrained access is treated as no
                // connection.
                if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    networkConnected = true;
                }
            }
            catch (Exception)
            {
                // A failed connectivity query is treated as offline, so the menu choice is refused
                // rather than attempted.
                networkConnected = false;
            }

            return networkConnected;
        }

        /// <summary>
        /// Strips a conveyor barcode string down to just the order number
        /// </summary>
        /// <param name="Input">likely a conveyor barcode string</param>
        /// <returns> empty if is an improperly formed barcode string
        ///           A valid order number if passed in the good stuff
        /// </returns>
        private string ParseInputString(string Input)
        {
            string ParsedString = string.Empty;
            string Pattern = string.Empty;

            // Input must not be null. The caller only passes non-empty scan text.
            if (Input.Contains("FO,"))
            {
                Pattern = "FO," + @"\w+";

                // \w+ stops at the first character that is not a letter, digit or underscore, so
                // "X;FO,12345;Y" yields "12345". If "FO," is followed directly by such a
                // character, there is no match, Value is empty and the scan is rejected.
                ParsedString = Regex.Match(Input, Pattern).Value.Replace("FO,", "");
            }
            else
            {
                ParsedString = string.Empty;
            }

            return ParsedString;
        }
    }
}
