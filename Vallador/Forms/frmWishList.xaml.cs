/*
 * Shows the saved parts wish list as a tabbed page with one tab per FO number, built from a
 * PartsCart opened when the page is constructed. The Clear handler deletes every part, saves the
 * cart once and pops the page. The Email handler pushes an email prompt only when at least one tab
 * exists.
 */
using System;
using Vallador.DataModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallador.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmWishList : TabbedPage
    {
        /// <summary>
        /// Created by LoadWishList in the constructor; the Clear handler later reads this same
        /// instance.
        /// </summary>
        PartsCart WishListObj;
        public frmWishList()
        {
            InitializeComponent();
            LoadWishList();
        }
        
        void AddTab(PartsByFO FOParts)
        {
            frmFOCartList FOCartList = new frmFOCartList(FOParts);
            // Each tab is titled with its FO number.
            FOCartList.Title = FOParts.FO;
            Children.Add(FOCartList);

        }


        async void TbiClear_ClickedAsync(System.Object sender, System.EventArgs e)
        {                        
                var answer = await DisplayAlert("Delete Wish List ?", "Do you wish to delete this entire Wish List ? \n\nNote: To delete an individual item long - press it.", "Yes", "No");
                if (answer == true)
                {
                    foreach (PartsByFO item in WishListObj.FONumbers)
                    {
                        foreach (CartItem part in WishListObj.FOItems(item.FO))
                        {
                            WishListObj.DeletePart(item.FO, part.PartNumber);
                        }
                    }
                    // A single save after all deletions writes the emptied cart.
                    WishListObj.SaveCart();                    
                    await Navigation.PopAsync();
                }

        }

        async void TbiEmail_Clicked(object sender, EventArgs e)
        {
            // Children holds the tabs, so export is offered only if the cart had at least one FO
            // when the page loaded.
            if (Children.Count > 0)
            {
                var answer = await DisplayAlert("Export Wish List?", "Do you wish to export your Wish List?", "Yes", "No");
                if (answer == true)
                {
                    frmPromptForEmail frm = new frmPromptForEmail();
                    await Navigation.PushAsync(frm);
                }
            }

        }

        void LoadWishList()
        {
            WishListObj = new PartsCart();
            WishListObj.OpenCart();
            // Clearing first keeps a repeated load from duplicating tabs.
            Children.Clear();
            if (WishListObj.FONumbers.Count > 0)
            {
                foreach (PartsByFO item in WishListObj.FONumbers)
                {
                    AddTab(item);
                }
            }
        }
    }
}
