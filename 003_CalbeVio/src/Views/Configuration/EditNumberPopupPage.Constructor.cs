/*
 * Constructor of a popup page that only builds the page's declared layout through
 * InitializeComponent, with a static NLog logger for the class.
 */
using Acr.UserDialogs;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    public partial class EditNumberPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public EditNumberPopupPage()
        {
            InitializeComponent();
        }
    }
}
