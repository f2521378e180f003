using System;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Essentials;

namespace CalbeVio.Views.Configuration
{
    /// <summary>
    ///  TextMessagingPage Class to Bind the Text Messaging Configuration Views to the Configure Page View Model
    /// </summary>
    public partial class TextMessagingPage : ContentPage
    {
        public TextMessagingPage()
        {
            InitializeComponent();
            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;

            Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridAndroid"];
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;

            if (Device.RuntimePlatform == Device.iOS)
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridiOS"];
            }
        }

        //NLog Logger
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This method is used to Invoked when The Base Control  is appearing by set The Soft Input Mode to Resize on Android
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }

        /// <summary>
        /// This method is used to get Connfigure Details from Backend server and Update it to Current Page Controls
        /// </summary>
        protected override void OnParentSet()
        {
            try
            {
                if (Parent != null)
                {
                    App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber).
                   ContinueWith(delegate (System.Threading.Tasks.Task<CalbeVio.Helper.BravetoAPI.ConfigureDetails> ConfigureDetails)
                   {
                       if (ConfigureDetails.IsFaulted)
                       {
                           Logger.Error(ConfigureDetails.Exception);
                           return;
                       }
                       if (ConfigureDetails.Result != null)
                       {
                           App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                           App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                       }

                   });

                }
                else
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.AutoReplyText = App.Instance.oConfigurePage.oConfigurePageViewModel.storedAutoReply;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnParentSet();
        }
    }
}
