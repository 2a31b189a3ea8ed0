/*
 * Shows one part's details on a page and lets the user save a quantity for it to the wish-list
 * cart. `Load` decodes `PartXML` into either a `CartItem` (when `IsCartItem` is true) or a plain
 * `Part`, and fills the labels from it. `Load` must run before `ButtAdd_Clicked`, because the
 * handler reads the label text and the item objects that `Load` sets. Saving goes open cart,
 * change, save cart, then a toast reports the result. A failure anywhere in that sequence is
 * caught and shown as an alert instead.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Vallador.DataModels;
using Plugin.Toasts;

namespace Vallador.Forms
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class frmPartInfo : ContentPage
	{
        /// <summary>
        /// Set by `Load` in part mode, or rebuilt from `myCartItem` in the click handler; this is
        /// the object passed to `AddPart`.
        /// </summary>
        private Part myPartItem;
        /// <summary>
        /// Only assigned when `IsCartItem` is true; read by the click handler's update branch.
        /// </summary>
        private CartItem myCartItem;
        
        public frmPartInfo()
		{
			InitializeComponent ();
		}


        public bool IsCartItem { get; set; }
        public string PartXML { get; set; }

        /// <summary>
        /// Stores both values, then delegates to the parameterless `Load`, so callers may instead
        /// set the properties themselves and call `Load()`.
        /// </summary>
        public void Load(bool mIsCartItem, string mPartXML)
        {
            IsCartItem = mIsCartItem;
            PartXML = mPartXML;
            Load();

        }

        public void Load()
        {
            if (IsCartItem == true)
            {
                // Assigning `XML` is what populates the item; the label fills below read from it
                // afterwards.
                this.myCartItem = new CartItem();
                this.myCartItem.XML = PartXML;
                this.lblPartNumber.Text = myCartItem.PartNumber;
                this.lblConveyorID.Text = myCartItem.FO;
                this.lblDescription.Text = myCartItem.Description;
                this.lblOrderQty.Text = Convert.ToString(myCartItem.QtyOnOrder);
                this.lblUnitOfMeasure.Text = myCartItem.UnitOfMeasure;
                this.lblSpareQty.Text = myCartItem.RecommendedSpare;
                this.lblQtyWishList.Text = Convert.ToString(myCartItem.OrderQty);
                // Pre-fills the entry with the current wish-list quantity, so saving without
                // editing keeps that quantity.
                this.txtQty.Text = this.lblQtyWishList.Text;
                lblQtyWishList.IsVisible = true;
                lblHeadQtyWishList.IsVisible = true;
            }
            else
            {
                this.myPartItem = new Part();
                this.myPartItem.XML = PartXML;
                this.lblPartNumber.Text = myPartItem.PartNumber;
                this.lblConveyorID.Text = myPartItem.FO;
                this.lblDescription.Text = myPartItem.Description;
                this.lblOrderQty.Text = Convert.ToString(myPartItem.QtyOnOrder);
                this.lblUnitOfMeasure.Text = myPartItem.UnitOfMeasure;
                this.lblSpareQty.Text = myPartItem.RecommendedSpare;
                // Starts empty, so `TryParse` in the handler fails until the user types a number.
                this.txtQty.Text = "";
                // The wish-list quantity label and its heading are hidden because a catalog part
                // has no cart quantity yet.
                lblQtyWishList.IsVisible = false;
                lblHeadQtyWishList.IsVisible = false;
            }



            


        }

        void ButtAdd_Clicked(object sender, EventArgs e)
        {
            string mConveyorID = "";
            string Msg;
            double mQty = 0;
            PartsCart myCart = null;
            // Default message shared by both failure branches; it is replaced only when the save
            // succeeds.
            Msg = "Please enter a valid quantity to continue.";


            try
            {
               

                mConveyorID = this.lblConveyorID.Text;
                // Checks `lblOrderQty`, while the entered quantity is checked by `TryParse`. For
                // example, "2.5" becomes 2.5 and continues, while "" or "abc" shows the notice.
                if (this.lblOrderQty.Text != "")
                {
                    if (double.TryParse(this.txtQty.Text, out mQty))
                    {

                        myCart = new PartsCart();
                        // The cart is opened before any change and persisted at `SaveCart`, so
                        // edits made between the two calls are written together.
                        myCart.OpenCart();
                        if (IsCartItem == true)
                        {
                            // Update mode removes the existing entry by conveyor ID and part
                            // number, then re-adds it below with the new quantity.
                            myCart.DeletePart(mConveyorID, myCartItem.PartNumber); 

                            // `AddPart` takes a `Part`, so one is copied field by field from the
                            // cart item; `FO` comes from the label, which `Load` set from
                            // `myCartItem.FO`.
                            this.myPartItem = new Part();
                            this.myPartItem.PartNumber = myCartItem.PartNumber;
                            this.myPartItem.Description = myCartItem.Description;
                            this.myPartItem.QtyOnOrder = myCartItem.QtyOnOrder;
                            this.myPartItem.RecommendedSpare = myCartItem.RecommendedSpare;
                            this.myPartItem.UnitOfMeasure = myCartItem.UnitOfMeasure;
                            this.myPartItem.FO = mConveyorID;
                            myCart.AddPart(this.myPartItem, mQty,mConveyorID);

                           
                            // Keeps the visible wish-list quantity in step with what was just
                            // saved.
                            lblQtyWishList.Text = txtQty.Text;

                            Msg = myCartItem.PartNumber + " updated in your Wish List.";
                        }
                        else
                        {
                           
                            // Uses the `Part` decoded in `Load`.
                            myCart.AddPart(this.myPartItem, mQty,mConveyorID);
                            
                            Msg = this.myPartItem.PartNumber + " Added to your Wish List.";
                        }


                        myCart.SaveCart();

                        // The toast implementation is resolved through `DependencyService` at the
                        // time of the call.
                        var notificator = DependencyService.Get<Plugin.Toasts.IToastNotificator>();
                        var options = new Plugin.Toasts.NotificationOptions()
                        {
                            Title = "Notice",
                            Description = Msg
                        };
                        notificator.Notify(options);

                       

                    }
                    else
                    {

                        
                        var notificator = DependencyService.Get<Plugin.Toasts.IToastNotificator>();
                        var options = new Plugin.Toasts.NotificationOptions()
                        {
                            Title = "Notice",
                            Description = Msg
                        };
                        notificator.Notify(options);
                       
                    }
                }

                else
                {
                    
                    var notificator = DependencyService.Get<Plugin.Toasts.IToastNotificator>();
                    var options = new Plugin.Toasts.NotificationOptions()
                    {
                        Title = "Notice",
                        Description = Msg
                    };
                    notificator.Notify(options);
                }



            }
            catch (Exception ex)
            {
                // Any exception from opening, editing or saving the cart lands here, with its
                // message appended to the alert text.
                DisplayAlert("Unable to save", "Your Wish List could not be saved. " + ex.Message, "OK");
            }



        }
        
    }
}
