/*
 * Plain data holder pairing a title string with a tip string.
 */
namespace Vallador.ViewModel
{
    public class MainMenuModel
    {
        public string Title { get; set; }
        public string Tip { get; set; }
    }
}
