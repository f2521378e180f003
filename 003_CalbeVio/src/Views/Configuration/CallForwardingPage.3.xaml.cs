/*
 * Code-behind for a Xamarin.Forms content page; its constructor loads the page's compiled XAML
 * layout.
 */
using NLog;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallForwardingPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Constructor

        public CallForwardingPage()
        {
            // Must run before any named XAML element is accessed, because this call creates those
            // elements.
            InitializeComponent();
        }

        #endregion
    }
}
