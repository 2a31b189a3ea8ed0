/*
 * Compiled XAML page whose code only builds the controls its markup declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Vallador.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmAbout : ContentPage
    {
        public frmAbout()
        {
            InitializeComponent();
        }
    }
}
