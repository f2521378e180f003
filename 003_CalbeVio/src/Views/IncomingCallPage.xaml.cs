/*
 * Loads the page's compiled layout and binds a new view model in the constructor, logging any
 * failure instead of throwing it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using CalbeVio.Helper;
using CalbeVio.ViewModels;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingCallPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public Call oCall;
        public IncomingCallPageViewModel oIncomingCallPageViewModel;
        public IncomingCallPage()
        {
            try
            {
                InitializeComponent();
                // One assignment fills both the public field and BindingContext, so outside code
                // and bindings share the same instance.
                BindingContext = oIncomingCallPageViewModel = new IncomingCallPageViewModel();
            }
            catch (Exception ex)
            {
                // If InitializeComponent throws, the view model is never created and both it and
                // BindingContext stay null.
                Logger.Error(ex);
            }
        }
    }
}
