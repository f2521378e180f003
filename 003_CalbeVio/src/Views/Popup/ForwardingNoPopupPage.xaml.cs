/*
 * Builds a popup listing forwarding numbers for one virtual number, with a view model made from
 * the selected item. After construction, it scrolls the list to the entry whose Name equals that
 * item's active private number. Failures in both stages are logged rather than thrown.
 */
using NLog;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForwardingNoPopupPage : PopupPage
    {
        #region Description

        // Logger

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion Description

        #region Constructor

        // Constructor

        public ForwardingNoPopupPage(VirtualNumberWithDetail selectedItem)
        {
            try
            {
                // Must run first, because it creates addNumberMessage and listForwardingNoPopup
                // from the XAML.
                InitializeComponent();

                addNumberMessage.Text = "For now you have only one number Click \"Configure\" --> \"Call Forwarding\" --> \"Forwarding number\" to add more numbers.";

                BindingContext = new ForwardingNoPopupViewModel(selectedItem);

                // The scroll is queued on the main thread to run after the constructor returns, so
                // the outer try cannot catch its errors and it has its own.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // If the list or its items are null, or nothing matches, the result is
                        // null and no scroll happens. A non-PickerModel item makes Cast throw,
                        // which is logged.
                        var selectedPickerModel = this.listForwardingNoPopup?.ItemsSource?.Cast<Models.PickerModel>()?.FirstOrDefault(i => i.Name == selectedItem.activePrivateNumber);
                        if (selectedPickerModel != null)
                        {
                            this.listForwardingNoPopup.ScrollTo(selectedPickerModel, ScrollToPosition.Center, false);
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                    }
                });
            }
            catch (Exception exception)
            {
                // The exception is swallowed, so the popup can still open partly initialized.
                Logger.Error(exception);
            }
        }

        #endregion Constructor
    }
}
