/*
 * Lets the user search orders either by FO number or by serial number, chosen with a switch whose
 * label follows its state. On search, non-empty text and the chosen type are handed to a new
 * frmOrderInfo page, which is pushed without animation; empty input shows an alert instead.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace Vallador.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmOrderSearch : ContentPage
    {
        public frmOrderSearch()
        {
            InitializeComponent();
        }

        void SwSearchType_Toggled(object sender, ToggledEventArgs e)
        {
            if (swSearchType.IsToggled)
            {
                lblSearchType.Text = "FO Number";
            }
            else
            {
                lblSearchType.Text = "Serial Number";
            }
        }

        void ButtSearch_Clicked(object sender, EventArgs e)
        {
            frmOrderInfo frmOrderInfo;
            String searchType = "";
            String searchCriteria = "";

            // Null (nothing typed yet) and empty both count as no input; whitespace-only text
            // still passes.
            if (txtSearchCriteria.Text != null && txtSearchCriteria.Text != "")
            {
                searchCriteria = txtSearchCriteria.Text;
                if (swSearchType.IsToggled)
                {
                    searchType = "FO";
                }
                else
                {
                    searchType = "Serial";

                }
                // Both values are set before the push and the CallOnAppearing call, so the new
                // page has them from the start.
                frmOrderInfo = new frmOrderInfo { searchCriteria = searchCriteria, searchType = searchType };
                Navigation.PushAsync(frmOrderInfo, false);
                frmOrderInfo.CallOnAppearing();
            }
            else
            {
                DisplayAlert("Invalid Search", "Please enter a search criteria.", "OK");
            }


        }
    }
}
