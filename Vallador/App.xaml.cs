using Vallador.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallador
{
    public partial class App : Application
    {

        /// <summary>
        /// Static, so any page can reach it without a reference to App; it stays null until
        /// something sets it.
        /// </summary>
        public static Mobile_Information_Service_Manager ServiceManager { get; set; }
        public App()
        {
            InitializeComponent();
            // Must run before any email with attachments is sent; Xamarin.Essentials throws if an
            // experimental feature is used while disabled.
            Xamarin.Essentials.ExperimentalFeatures.Enable("EmailAttachments_Experimental");
            // Wrapped in a NavigationPage so pages can call Navigation.PushAsync.
            this.MainPage = new NavigationPage(new Forms.frmMainMenu());
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
