/*
 * Gives the support menu two commands. One awaits App.Instance.ResetClient and shows a toast
 * chosen by its boolean result. The other opens the system mail handler with a mailto link to the
 * support address. Both handlers log their exceptions instead of passing them on.
 */
using System;
using System.Windows.Input;
using NLog;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Menu
{
    public class SupportPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string SupportEmail = "support@helpdesk.example";

        private IView View;

        public ICommand ResetClientCommand { get; }

        public ICommand SupportEmailCommand { get; }

        public SupportPageViewModel(IView View)
        {
            this.View = View;
            ResetClientCommand = new Command(ResetClientTapped);
            SupportEmailCommand = new Command(SupportEmailTapped);
        }

        private async void ResetClientTapped()
        {
            try
            {
                // A true result toasts ClientReset, and a false result toasts ClientResetFailed.
                Utilities.ToastMessage(await App.Instance.ResetClient() ? AppStrings.ClientReset : AppStrings.ClientResetFailed);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void SupportEmailTapped()
        {
            try
            {
                // The "mailto:" scheme makes the platform hand the address to a mail app instead
                // of a browser.
                Device.OpenUri(new Uri("mailto:" + SupportEmail));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
