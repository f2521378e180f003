using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// ListView of the configuration and review pages.
    /// </summary>
    public class CustomListView : ListView
    {
    }
}
