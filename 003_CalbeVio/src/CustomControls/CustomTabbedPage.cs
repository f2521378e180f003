using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Tabbed page of the home dashboards; its platform renderer draws the tabs.
    /// </summary>
    public class CustomTabbedPage : TabbedPage
    {
    }
}
