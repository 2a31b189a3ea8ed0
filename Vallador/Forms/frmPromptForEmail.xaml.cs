/*
 * Page that asks for an address and mails the saved wish list to it. Send reopens the stored cart,
 * passes its CSV text to the service manager, shows a toast and closes the page. An empty address
 * only raises an alert and leaves the page open.
 */
using System;
using Vallador.DataModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallador.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmPromptForEmail : ContentPage
    {
        public frmPromptForEmail()
        {
            InitializeComponent();
        }

        void ButtSend_Clicked(object sender, EventArgs e)
        {
            PartsCart myCart;

            // Null and the empty string are refused; an address made only of spaces still passes
            // this check.
            if (txtEmail.Text != null && txtEmail.Text != "")
            {
                // The saved wish list is sent, as a CSV attachment, by the service.
                myCart = new PartsCart();
                // OpenCart fills the new cart from the saved wish list, the same way the tests
                // read it back.
                myCart.OpenCart();
                App.ServiceManager.SendEmail(txtEmail.Text, myCart.CSVString, "Lorriria Parts Wish List", "Your Lorriria Parts Wish List is attached.");

                var notificator = DependencyService.Get<Plugin.Toasts.IToastNotificator>();
                var options = new Plugin.Toasts.NotificationOptions()
                {
                    Title = "Notice",
                    Description = "Wish List sent to " + txtEmail.Text
                };
                notificator.Notify(options);

                // The page pops right after the toast, so the wish list page that opened the
                // prompt is on top again.
                Navigation.PopAsync();
            }
            else
            {
                DisplayAlert("Invalid Email", "Please enter an email address.", "OK");
            }
        }
    }
}
