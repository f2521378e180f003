/*
 * A popup that asks the user to type a confirmation before the remove button is enabled. Each
 * constructor builds the view model from a configuration detail, an SMS thread or an activity
 * record. That view model is set as the binding context, and the remove button starts disabled. As
 * the text changes, the handler either checks for the exact word or compares the text with
 * TempCallerID, and updates RemoveBtnEnabled. The press and release handlers shrink and restore
 * RemoveButton as visual feedback.
 */
using System;
using static CalbeVio.Helper.BravetoAPI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CalbeVio.Views.Popup;
using CalbeVio.ViewModels.PopupViewModel;
public partial class ConfirmationEntryPopup : Rg.Plugins.Popup.Pages.PopupPage
{
    /// <summary>
    /// This is the same instance as BindingContext, so changes the handlers make to
    /// RemoveBtnEnabled reach the bound view.
    /// </summary>
    public ConfirmationEntryPopupViewModel oConfirmationEntryPopupViewModel;

    public ConfirmationEntryPopup(INavigation navigation, ConfigureDetails oConfigureDetails)
    {
        InitializeComponent();
        BindingContext = oConfirmationEntryPopupViewModel = new ConfirmationEntryPopupViewModel(navigation, oConfigureDetails);
        oConfirmationEntryPopupViewModel.RemoveBtnEnabled = false;
    }

    public ConfirmationEntryPopup(INavigation navigation, smsMessageThread osmsMessageThread, bool isCallerEditor)
    {
        InitializeComponent();
        BindingContext = oConfirmationEntryPopupViewModel = new ConfirmationEntryPopupViewModel(navigation, osmsMessageThread, isCallerEditor);
        oConfirmationEntryPopupViewModel.RemoveBtnEnabled = false;
    }

    public ConfirmationEntryPopup(INavigation navigation, activityRecord oactivityRecord, bool isCallerEditor)
    {
        InitializeComponent();
        BindingContext = oConfirmationEntryPopupViewModel = new ConfirmationEntryPopupViewModel(navigation, oactivityRecord, isCallerEditor);
        oConfirmationEntryPopupViewModel.RemoveBtnEnabled = false;
    }

    private void Confirm_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Outside editor mode, only the exact, case-sensitive text "confirm" shows the tick and
        // enables removal. An empty box hides the image, and anything else, such as "Confirm",
        // shows the cross.
        if (!oConfirmationEntryPopupViewModel.IsCallerEditor)
        {
            if (oConfirmationEntryPopupViewModel.EntryText.Length == 7 && oConfirmationEntryPopupViewModel.EntryText == "confirm")
            {
                ConfirmImage.IsVisible = true;
                RemoveButton.TextColor = Xamarin.Forms.Color.White;
                ConfirmImage.Source = "resource://CalbeVio.Resource.ic_tick.svg";
                oConfirmationEntryPopupViewModel.RemoveBtnEnabled = true;
            }
            else if (oConfirmationEntryPopupViewModel.EntryText.Length == 0)
            {
                ConfirmImage.IsVisible = false;
                oConfirmationEntryPopupViewModel.RemoveBtnEnabled = false;
            }
            else
            {
                ConfirmImage.IsVisible = true;
                ConfirmImage.Source = "resource://CalbeVio.Resource.ic_wrong.svg";
                oConfirmationEntryPopupViewModel.RemoveBtnEnabled = false;
            }
        }
        else if (oConfirmationEntryPopupViewModel.TempCallerID == oConfirmationEntryPopupViewModel.EntryText)
        {
            oConfirmationEntryPopupViewModel.RemoveBtnEnabled = false;
        }
        else
        {
            oConfirmationEntryPopupViewModel.RemoveBtnEnabled = true;
        }
    }

    private void Cancel_Pressed(object sender, EventArgs e)
    {
        RemoveButton.Scale = 0.9;
    }

    private async void Cancel_Released(object sender, EventArgs e)
    {
        // The 100 ms wait keeps the shrunken scale visible briefly, so even a quick tap shows
        // feedback.
        await System.Threading.Tasks.Task.Delay(100);
        RemoveButton.Scale = 1.0;
    }
}
