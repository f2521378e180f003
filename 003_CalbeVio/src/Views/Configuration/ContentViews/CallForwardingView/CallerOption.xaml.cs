/*
 * Code-behind for a XAML-compiled content view; the constructor only loads the layout defined in
 * its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NLog;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallerOption : ContentView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public CallerOption()
        {
            // Builds the child elements from the compiled XAML, so the view renders empty without
            // this call.
            InitializeComponent();
        }
    }
}
