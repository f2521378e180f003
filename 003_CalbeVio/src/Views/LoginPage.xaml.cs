/*
 * Code-behind for the login screen, which binds a LoginPageViewModel built with the page's
 * Navigation and handles the password visibility toggle. Each time the page appears, it may
 * refocus the email field after a sign-out, then starts ResolverPrimer on a background thread
 * unless the app is terminating, then sets Android's keyboard mode to pan. Every handler logs
 * exceptions through NLog rather than rethrowing them.
 */
using NLog;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.ViewModels;
using CalbeVio.CustomControls;
using Xamarin.Essentials;
using CalbeVio.Helper;
using PhoneNumbers;
using Rg.Plugins.Popup.Extensions;
using CalbeVio.Controls;
using FFImageLoading;
using FFImageLoading.Svg.Forms;
using Plugin.FirebaseCrashlytics;
using Acr.UserDialogs;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public LoginPageViewModel loginPageViewModel;

        public LoginPage()
        {
            try
            {
                InitializeComponent();

                // The view model gets this page's Navigation so it can push or pop pages itself.
                BindingContext = loginPageViewModel = new LoginPageViewModel(Navigation);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void ShowPass(object sender, EventArgs args)
        {
            GetPassword(password.IsPassword);
        }

        public void GetPassword(bool Password)
        {
            try
            {
                // Flips the current masking state, so each tap alternates between hidden and
                // visible text.
                password.IsPassword = password.IsPassword == true ? false : true;
              
                // An empty or null field has no end to move the cursor to.
                if (!String.IsNullOrEmpty(password.Text))
                {
                    // Puts the caret after the last character, e.g. index 8 for an 8-character
                    // password.
                    password.CursorPosition = password.Text.Length;
                }


            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Read before the sign-out check, so a null UserName throws here and the catch
                // below skips the rest of the method.
                var cursorPosition = AppSettings.UserName.Length;

                if (loginPageViewModel != null && loginPageViewModel.FromSignoutPage)
                {
                    // Clearing the flag limits the email refocus to the first appearance after a
                    // sign-out.
                    loginPageViewModel.FromSignoutPage = false;
                    email.Focus();
                    email.CursorPosition = cursorPosition;
                }

                if (!App.Instance.AppStates.Terminating)
                {
                    await Appeared();
                }

                // Pan shifts the window up instead of resizing it when the soft keyboard opens.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application
                    .UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), 
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
                  
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Appeared()
        {
            try
            {
                // Task.Run keeps ResolverPrimer off the UI thread, and the inner catch logs its
                // failures.
                await Task.Run(async () =>
                {
                    try
                    {
                        await App.Instance.AppNetwork.ResolverPrimer();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

    }
}
