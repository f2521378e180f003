/*
 * Popup page showing configuration info: on Android the info text takes the app's medium font size
 * resource, and the page binds to a view model built from the given configuration.
 */
using Rg.Plugins.Popup.Pages;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationInfoPopup : PopupPage
    {
        public ConfigurationInfoPopup(ConfigurationInfo oConfigurationInfo) 
        {
            // Must run before the font change, since it creates the named infoText element.
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                infoText.FontSize = (double)Application.Current.Resources["MediumFontSize"];
            }
            BindingContext = new ConfigurationInfoPopupViewModel(oConfigurationInfo);
        }
    }
}
