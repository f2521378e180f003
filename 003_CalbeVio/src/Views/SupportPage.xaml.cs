/*
 * A support page that emails the app's database file, and the log file when file logging is on,
 * through AppEmail. It shows a busy dialog while sending. A sound and an alert report success or
 * failure. It also hides the dashboard's public number picker when it appears.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using NLog;
using CalbeVio.Helper;
using CalbeVio.ViewModels;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public SupportPageViewModel oSupportPageViewModel;

        private async void btnEmailLogs_Clicked(object sender, EventArgs e)
        {
            try
            {
                Utilities.ShowUserDialog(AppStrings.SendingLogs);
                // Yielding briefly lets the busy dialog render before the synchronous send call
                // below.
                await Task.Delay(50);
                Logger.Debug("");
                var lFile = new System.Collections.Generic.List<string>();
                // The database file is attached on every send; the log file is added only when
                // file logging is enabled.
                lFile.Add(AppDatabase.sDBFile);
                if (AppSettings.LogToFile)
                {
                    lFile.Add(AppLogging.GetLogFileName());
                }
                
                // With no signed-in user the null account converts to 0 and the user name is
                // passed as null.
                if (AppEmail.SendLogsEmail(Convert.ToInt32(App.Instance.BravetoAPI.oUser?.accountNo),
                    App.Instance.BravetoAPI.oUser?.userName, lFile))
                {
                    App.Instance.AppAudio.Play(AppSettings.Whoosh1, AppAudio.SoundType.Default, false);
                    await DisplayAlert("", "Logs sent!", "OK");
                }
                else
                {
                    App.Instance.AppAudio.Play(AppSettings.Errortone, AppAudio.SoundType.Default, false);
                    await DisplayAlert("", "Logs send failed!", "OK");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the user sees no alert in that case.
                Logger.Error(ex);
            }
            finally
            {
                // Runs on success, failure and exception, so the busy dialog is always dismissed.
                Utilities.HideUserDialog();
            }
        }

        public SupportPage()
        {
            InitializeComponent();
            // The view model receives this page, and the same instance is both stored and bound.
            BindingContext = oSupportPageViewModel = new SupportPageViewModel(this);
        }

        protected override void OnAppearing()
        {
            App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
            Device.BeginInvokeOnMainThread(delegate
            {
    
            });
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }

        public async Task Clear()
        {

        }
    }
}
