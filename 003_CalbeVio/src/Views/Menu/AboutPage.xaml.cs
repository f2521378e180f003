/*
 * Builds the page from its XAML and binds it to a new view model. Any construction failure is
 * logged, not thrown.
 */
using System;
using CalbeVio.ViewModels.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Menu
{
    /// <summary>
    /// The side menu's About page: the app's assembly details listed by AboutPageViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public AboutPageViewModel oAboutPageViewModel;

        public AboutPage()
        {
            try
            {
                InitializeComponent();
                // One instance serves both as the binding source and as the public field, so code
                // reading the field sees the same data the bindings show.
                BindingContext = oAboutPageViewModel = new AboutPageViewModel();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
