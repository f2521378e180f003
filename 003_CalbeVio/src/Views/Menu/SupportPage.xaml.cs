/*
 * Support screen whose view model gets the page itself, and whose email-logs button shows a busy
 * dialog, sends the log file with the current user's account details, then plays a sound and shows
 * the outcome. Exceptions are logged, and the dialog is always hidden at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Menu;

namespace CalbeVio.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]


	public partial class SupportPage : ContentPage,IView
	{  
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public SupportPageViewModel oSupportPageViewModel;

		public SupportPage ()
		{
			InitializeComponent ();

            // The page passes itself as IView, and one view model instance serves as both the
            // public field and the binding source.
            BindingContext = oSupportPageViewModel = new SupportPageViewModel(this);
		}

        public async Task Clear()
        {

        }

        async void btnEmailLogs_Clicked(object sender, EventArgs e)
        {
          
            try
            {

                Utilities.ShowUserDialog(AppStrings.SendingLogs);
                // Gives the UI a moment to show the dialog before the send call, which is not
                // awaited.
                await Task.Delay(50);
                Logger.Debug("");

                List<string> filenames = new List<string>();

                if (AppSettings.LogToFile == true)
                {
                    filenames.Add(AppLogging.GetLogFileName());
                }
             

                // With no user, a null accountNo converts to 0. The filename list is empty when
                // file logging is off.
                var bSent = AppEmail.SendLogsEmail(Convert.ToInt32(App.Instance.BravetoAPI.oUser?.accountNo), App.Instance.BravetoAPI.oUser?.userName, filenames);

                if (bSent == true)
                {
                    App.Instance.AppAudio.Play(AppSettings.Whoosh1);

                    Utilities.HideUserDialog();
                    await DisplayAlert("", "Logs sent!", "OK");

                }
                else
                {
                    App.Instance.AppAudio.Play(AppSettings.Errortone);
                    Utilities.HideUserDialog();
                    await DisplayAlert("", "Logs send failed!", "OK");
                }
               

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {

                // Covers the exception path; on success the dialog was already hidden.
                Utilities.HideUserDialog();
            }
        }
	}
}
