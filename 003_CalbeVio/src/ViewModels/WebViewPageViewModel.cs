/*
 * Backs a modally shown web view page. It keeps the INavigation it was given and a tab visibility
 * flag, and raises a change notification only when a value really changes. CmdGoBack hides any
 * open user dialog and then pops the modal page.
 */
using System;
using NLog;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    public class WebViewPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private INavigation _Navigation;
        public INavigation Navigation
        {
            get => _Navigation;
            set
            {
                // An equal value returns early, so assigning the same navigation object again
                // sends no notification to bound views.
                if (Equals(_Navigation, value))
                    return;
                _Navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        private bool _IsTabVisible;
        public bool IsTabVisible
        {
            get => _IsTabVisible;
            set
            {
                if (_IsTabVisible == value)
                    return;
                _IsTabVisible = value;
                OnPropertyChanged(nameof(IsTabVisible));
            }
        }

        public Command CmdGoBack { get; }

        public WebViewPageViewModel(INavigation navigation)
        {
            Navigation = navigation;
            CmdGoBack = new Command(GoBackTapped);
        }

        /// <summary>
        /// The page is shown modally, so going back closes it.
        /// </summary>
        private async void GoBackTapped()
        {
            // Errors from hiding the dialog or popping the page are logged here, because an async
            // void method returns no task that a caller could observe.
            try
            {
                Utilities.HideUserDialog();
                await Navigation.PopModalAsync(AppSettings.Animations);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
