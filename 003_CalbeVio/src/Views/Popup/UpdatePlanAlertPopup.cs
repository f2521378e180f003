/*
 * Popup page that shows an upgrade message whose title, body text and frame height are chosen at
 * construction from three cases, and whose close handler dismisses every open popup.
 */
using System.Linq;
using NLog;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePlanAlertPopup : PopupPage
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        bool _isActiveSession;
        public bool IsActiveSession
        {
            get => _isActiveSession;
            set
            {
                // Setting the same value again raises no change notification.
                if (_isActiveSession == value)
                    return;
                _isActiveSession = value;
                OnPropertyChanged(nameof(IsActiveSession));
            }
        }

        public UpdatePlanAlertPopup(bool isActiveSession,bool trialActive = false)
        {
            try
            {
                InitializeComponent();

                IsActiveSession = isActiveSession;

                // Checks run in order, so an active session wins over a trial: isActiveSession
                // true with trialActive true still shows the session text at the 110 height.
                if (IsActiveSession)
                {
                    frameParent.HeightRequest = (double)Application.Current.Resources["PercentageWithScreenWidth110"];
                    upgradeTitle.Text = AppStrings.MaxBravetoSessionTitle;
                    upgradeText.Text = AppStrings.MaxBravetoSession;
                }
                else if(trialActive)
                {
                    // Only the trial case uses the taller 130 height resource.
                    frameParent.HeightRequest = (double)Application.Current.Resources["PercentageWithScreenWidth130"];
                    upgradeTitle.Text = AppStrings.UpgradeAccountTitle;
                    upgradeText.Text = AppStrings.UpgradeBravetoTrial;
                }
                else
                {
                    // A missing key or a non-double value throws here, and the catch skips the
                    // remaining setup, including the BindingContext.
                    frameParent.HeightRequest = (double)Application.Current.Resources["PercentageWithScreenWidth110"];
                    upgradeTitle.Text = AppStrings.UpgradePlanTitle;
                    upgradeText.Text = AppStrings.UpgradePlan;
                }
                BindingContext = this;
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void CloseTapped(object sender, System.EventArgs e)
        {
            try
            {
                // Pops only when at least one popup is open.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    // Clears the whole popup stack, not just this page, and the returned task is
                    // not awaited, so the handler returns before the pops finish.
                    PopupNavigation.Instance.PopAllAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
