/*
 * Builds one order-line view from a LineItem by filling the quantity, model and description labels
 * and then adjusting them inside a try block. A quantity of "0" shows blank, an empty model hides
 * the model label, and a description starting with seven dashes (optionally after an asterisk)
 * turns the line into a bold, centred header row with quantity and model hidden.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Vallador.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ctrlOrderLine : ContentView
    {
        public ctrlOrderLine (Vallador.DataModels.LineItem Item)
		{
            InitializeComponent();
            // These labels are set before the try block, so they still show the raw values if a
            // later step throws, for example StartsWith on a null Description.
            lblLineQty.Text = Item.Qty;
            lblLineModel.Text = Item.Model;
            lblLineDesc.Text = Item.Description;

            try
            {
                if (Item.Qty == "0")
                {
                    lblLineQty.Text = "";
                }
                else
                {
                    lblLineQty.Text = Item.Qty;
                }


                if (Item.Model != "")
                {
                    this.lblLineModel.Text = Item.Model;
                    lblLineModel.IsVisible = true;
                }
                else
                {
                    lblLineModel.IsVisible = false;
                }

                
                // Example: "*-------Rollers-------" first loses its leading asterisks, then its
                // leading dashes, then its trailing dashes, which leaves "Rollers" as the header
                // text.
                if (Item.Description.StartsWith("-------") || Item.Description.StartsWith("*-------"))
                {
                    string tempDesc = Item.Description;
                    tempDesc = tempDesc.TrimStart('*');
                    tempDesc = tempDesc.TrimStart('-');
                    tempDesc = tempDesc.TrimEnd('-');
                    this.lblLineDesc.Text = tempDesc;
                    this.lblLineDesc.HorizontalTextAlignment = TextAlignment.Center;
                    this.lblLineDesc.FontAttributes = FontAttributes.Bold;
                    lblLineModel.IsVisible = false;
                    lblLineQty.IsVisible = false;
                    // The header background and white text apply only to this separator case;
                    // ordinary lines keep the view's defaults.
                    this.BackgroundColor = Color.FromHex("607861");
                    this.lblLineDesc.TextColor = Color.White;
                } else
                {
                    this.lblLineDesc.Text = Item.Description;
                }
            }
            catch(Exception)
            {

            }
		}



    }
}
