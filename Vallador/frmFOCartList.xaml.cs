/*
 * Lists the items of a PartsByFO and, on a tap, opens a part-info page filled from that item's
 * XML. The new page is given the XML through Load before it is pushed onto the navigation stack.
 */
using Vallador.DataModels;
using Vallador.Forms;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallador
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmFOCartList : ContentPage
    {
        public ObservableCollection<string> Items { get; set; }

        public frmFOCartList(PartsByFO FOParts)
        {
            InitializeComponent();
            // Replaces the XAML Items binding; the list shows FOParts.Items.
            lstPartList.ItemsSource = FOParts.Items;
        }


        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            try
            {
                // Items must be CartItem objects; a tapped item of any other type throws here and
                // is only logged.
                string xmlPartInfo = ((CartItem)e.Item).XML;
                frmPartInfo PartInfo = new frmPartInfo();
                PartInfo.Load(true, xmlPartInfo);
                await Navigation.PushAsync(PartInfo);
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; the tapped row is still deselected
                // afterward.
                Console.WriteLine(ex.Message);
            }
            
            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }
    }
}
