/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementForwarding : ContentView
    {
        public AnnouncementForwarding()
        {
            // Builds the XAML-declared children so that the view can use them.
            InitializeComponent();
        }
    }
}
