/*
 * Android start-up activity. It starts Xamarin.Forms, registers the toast notificator and gives
 * App a service manager built on SoapService. Only then does it load the App.
 */
using Android.App;
using Android.OS;
using Plugin.Toasts;
using Vallador.Data;
using Xamarin.Forms;

namespace Vallador.Droid
{
    [Activity(Label = "Lorriria Toolbox", MainLauncher = true)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            DependencyService.Register<ToastNotification>();

            // This is set ahead of LoadApplication, so the manager exists before the first page is
            // shown.
            App.ServiceManager = new Mobile_Information_Service_Manager(new SoapService());
            LoadApplication(new App());
        }
    }
}
