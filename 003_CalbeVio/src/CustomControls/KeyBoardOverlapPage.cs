using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Page whose content the platform keeps clear of the soft keyboard.
    /// </summary>
    public class KeyBoardOverlapPage : ContentPage
    {
    }
}
