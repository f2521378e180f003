/*
 * Web view page code-behind: the constructor loads the XAML, binds a new view model built with the
 * page's Navigation, and subscribes to the web view's Navigated event, whose handler hides the
 * user dialog after each navigation; exceptions in both places are logged instead of rethrown.
 */
using System;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPageViewModel webViewPageViewModel;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        public WebViewPage()
        {
            try
            {
                InitializeComponent();
                // One view model instance serves as both the binding context and the public field.
                BindingContext = webViewPageViewModel = new WebViewPageViewModel(this.Navigation);
                webView.Navigated += webView_Navigated;
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {

                    Helper.Utilities.HideUserDialog();
            }
            catch(Exception ex)
            {
                // A second hide attempt, since the first call is the only thing that can throw.
                Helper.Utilities.HideUserDialog();
                Logger.Error(ex); }
        }
    }
}
