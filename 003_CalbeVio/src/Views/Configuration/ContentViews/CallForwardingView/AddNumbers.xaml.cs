using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    public partial class AddNumbers : ContentView
    {
        public AddNumbers()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
