/*
 * Content page whose constructor only loads its XAML-defined components.
 */
using Plugin.Media.Abstractions;
using Xamarin.Forms;


namespace Vallador
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
