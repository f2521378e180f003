/*
 * Composes and sends a new outbound text message. The page fills the recipient field from an
 * optional contact, phone or preset text, and tracks the destination in three public fields that
 * the send handler reads. Sending pauses the SMS refresh timer and validates the destination with
 * libphonenumber. It then picks a sender number, refuses recipients that match the account's own
 * virtual numbers, sends through the API, pops this page and opens the matching chat thread.
 * Removing the page from its parent clears the form.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using PhoneNumbers;
using CalbeVio.Controls;
using CalbeVio.Helper;
using NLog;
using CalbeVio.CustomControls;
using Plugin.ContactService;
using CalbeVio.ViewModels.Settings;
using GalaSoft.MvvmLight.Ioc;
using Plugin.ContactService.Shared;
using Plugin.DeviceInfo;
using static CalbeVio.Helper.AppAudio;

namespace CalbeVio.Views
{
  public partial class NewMessagePage : ContentPage
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Destination used for sending; when null, the send handler falls back to the raw recipient
    /// text.
    /// </summary>
    public string oPhoneActive;
    public Contact oContactActive;
    public string oSelectedPublicNumber;
    /// <summary>
    /// The handler is attached before any text is assigned, so each assignment below also runs
    /// ToContactsTextChanged. A contact overrides inTo, and oPhone is used only when no contact is
    /// given.
    /// </summary>
    public NewMessagePage(Contact oContact = null, string oPhone = null, string inTo = null,
      string oPublicNumber = null)
    {
      try
      {
        InitializeComponent();
        oSelectedPublicNumber = oPublicNumber;
        txtTo.TextChanged += ToContactsTextChanged;

        if (inTo != null)
        {
          txtTo.Text = inTo;
        }

        if (oContact != null)
        {
          txtTo.Text = !string.IsNullOrEmpty(oContact.Name) ? oContact.Name : oContact.Number;
          oContactActive = oContact;
          oPhoneActive = oContact.Number;
        }
        else if (oPhone != null)
        {
          txtTo.Text = oPhone;
          oPhoneActive = oPhone;
        }

        // On Android the scroll view is dropped and the grid gMain becomes the page content.
        // OnAppearing sets the Resize soft-input mode for this platform.
        if (Device.RuntimePlatform == Device.Android)
        {
          scMain.Content = null;
          scMain.IsVisible = false;
          Content = gMain;
        }

      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }

	/// <summary>
	/// Any edit made after a named contact was chosen empties the field and forgets the contact, so
	/// the user starts over. Otherwise the typed text becomes the destination. Setting the text to
	/// "" re-enters this handler, which still sees the contact and clears it again. Both paths
	/// leave oPhoneActive as "".
	/// </summary>
	private void ToContactsTextChanged(object sender, TextChangedEventArgs e)
	{
      try
      {
        if (oContactActive != null && !String.IsNullOrEmpty(oContactActive.Name))
        {
          oPhoneActive = "";
          txtTo.Text = "";
          oContactActive = null;
        }

        oPhoneActive = txtTo.Text;

      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
	}

	protected override void OnAppearing()
    {
      // Hides the dashboard's public-number picker while this page is shown.
      App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
      base.OnAppearing();

      try
      {
        // The plus icon for choosing a contact is shown only when contacts are enabled in
        // settings.
        imgPlusTo.IsVisible = AppSettingsPageViewModel.useContacts;
        if (Device.RuntimePlatform == Device.iOS)
        {
          // Not awaited; scrolls so the send button sits at the bottom of the visible area.
          scMain.ScrollToAsync(btnSend, ScrollToPosition.End, false);
        }
        else
        {
          Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }

    protected override async void OnDisappearing()
    {
      base.OnDisappearing();
    }
    protected override async void OnParentSet()
    {
      try
      {
        // A null parent means the page has been detached, so its inputs are reset.
        if (Parent == null)
        {
          await Clear();
        }

      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
      base.OnParentSet();
    }

    /// <summary>
    /// The text resets are queued to the main thread and not awaited, so oPhoneActive is nulled
    /// first. When the queued clear of txtTo runs, ToContactsTextChanged then sets it to "".
    /// </summary>
    public async Task Clear()
    {
      try
      {
        Device.BeginInvokeOnMainThread(() =>
        {
          try
          {
            txtMessage.Text = "";
            txtTo.Text = "";
            oSelectedPublicNumber = "";
          }
          catch (Exception e)
          {
            Logger.Error(e);
          }
          return;
        });

        oPhoneActive = null;
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }

    private async void OnPlusTapped(object sender, System.EventArgs e)
    {
      try
      {
        // The picker page is stored on App.Instance so that other code can reach it.
        App.Instance.oContactsChoosePage = new ContactsChoosePage();
        await this.Navigation.PushAsync(App.Instance.oContactsChoosePage, AppSettings.Animations);
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
    }

    private async void btnSend_Clicked(object sender, EventArgs e)
    {
      SMS oSMS = new SMS(Direction.Outbound);
      bool oIsValid = false;
      try
      {
        // Stops SMS polling for the whole send. The finally block restarts it at 8000 ms only when
        // SMS is enabled and the app is not sleeping.
        App.Instance.tmrRefreshSMS.Change(Timeout.Infinite, Timeout.Infinite);

        if (string.IsNullOrEmpty(txtTo.Text))
        {
          await App.Instance.MainPage.DisplayAlert("", "Enter a destination.", "OK");
          return;
        }

        if (string.IsNullOrEmpty(txtMessage.Text))
        {
          await App.Instance.MainPage.DisplayAlert("", "Message text is empty.", "OK");
          return;
        }

        if (!App.Instance.IsConnected())
        {
          await DisplayAlert("Error", "Not connected to Internet.", "OK");
          return;
        }

        txtTo.Unfocus();
        txtMessage.Unfocus();
        oSMS.OtherPartyNumber = oPhoneActive != null ? oPhoneActive : txtTo.Text;
        oSMS.MessageText = txtMessage.Text;

        try
        {
          // A parse failure is only logged and leaves oIsValid false, so the invalid-number alert
          // below handles it.
          oSMS.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oSMS.OtherPartyNumber, AppSettings.DialingFromRegion);
          oIsValid = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oSMS.OtherPartyNumber_PhoneNumber);
        }
        catch (Exception ex)
        {
          Logger.Error(ex);
        }

        // Numbers with country code 1 use national format, for example "(201) 555-0123". Other
        // numbers use the E164 property, except the literal "123", which is kept as entered.
        if (oSMS.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
        {
          oSMS.OtherPartyNumber_Formatted =
            PhoneNumbersFormat.oPhoneNumberUtil.Format(oSMS.OtherPartyNumber_PhoneNumber,
              PhoneNumberFormat.NATIONAL);
        }
        else
        {
          oSMS.OtherPartyNumber_Formatted = oSMS.OtherPartyNumber != "123" ? oSMS.OtherPartyNumber_E164 : "123";
        }

        if (!oIsValid)
        {
          await App.Instance.oMasterDetailedPage.DisplayAlert("", "Invalid Number: " + Environment.NewLine + oSMS.OtherPartyNumber, "OK");
          return;
        }

        oSMS.OtherPartyNumber = Utilities.StripNonNumeric(oSMS.OtherPartyNumber, false);

        // The sender is chosen in this order: the number passed to the constructor; a prompt when
        // the active public number is the literal "All Vumbers", where cancelling aborts the send;
        // otherwise the active number from app state.
        if (!string.IsNullOrEmpty(oSelectedPublicNumber))
        {
          oSMS.PublicNumber = oSelectedPublicNumber;
        }
        else if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
        {
          string oChoice = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false, null);
          if (!string.IsNullOrWhiteSpace(oChoice))
          {
            oSMS.PublicNumber_Friendly = oChoice;
            oSMS.PublicNumber_NickName = oChoice;
            oSMS.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(oChoice);
          }
          else
          {
            return;
          }
        }
        else
        {
          oSMS.PublicNumber_Friendly = App.Instance.AppStates.ActivePublicNumberFriendly;
          oSMS.PublicNumber_NickName = App.Instance.AppStates.ActivePublicNumberNickName;
          oSMS.PublicNumber = App.Instance.AppStates.ActivePublicNumber;
        }

        // Hidden again in the finally block on every exit path.
        Utilities.ShowUserDialog("Sending...");

        App.Instance.AppAudio.Play(AppSettings.OutTexttone, SoundType.TextTone, false);

        // The formatted recipient is reduced to digits, '+', '#' and ',' and compared with the
        // account's virtual numbers; a match aborts the send.
        if (App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number ==
                                                            new string(oSMS.OtherPartyNumber_Formatted.Where(c =>
                                                              char.IsDigit(c) || c == '+' || c == '#' || c == ',')
                                                              .ToArray())))
        {
          txtMessage.Text = oSMS.MessageText;
          App.Instance.AppAudio.Play(AppSettings.Errortone, SoundType.Default, false);
          await App.Instance.MainPage.DisplayAlert("Error", "Send failed, can't send message to yourself.", "OK");
          return;
        }

        await App.Instance.BravetoAPI.SendSMS(oSMS.PublicNumber, oSMS.OtherPartyNumber, oSMS.MessageText);
        MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());

        // After sending, pops this page and switches the dashboard to the messages tab. It waits
        // 200 ms before looking up the thread. The chat is refreshed and opened only if the thread
        // is found.
        await Navigation.PopAsync(AppSettings.Animations);
        App.Instance.oHomeDashBoard.CurrentPage = App.Instance.oMessageNavPage;
        await Task.Delay(200);

        var oMessageThread = (App.Instance.oMessageNavPage.RootPage as MessagePage)
          .GetSMSMessageThread(oSMS.PublicNumber, oSMS.OtherPartyNumber);

        if (oMessageThread != null)
        {
          await App.Instance.oChatPage.oChatPageViewModel.RefreshData(true, oMessageThread, "btnSend_Clicked");
          MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.MoveToChat.ToString());
        }

      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
      finally
      {
        if (AppSettings.SMSEnabled && !App.Instance.AppStates.Sleeping)
        {
          App.Instance.tmrRefreshSMS.Change(8000, 8000);
        }

        Utilities.HideUserDialog();

      }
    }

    /// <summary>
    /// Caps the message at 300 characters. Text longer than 301, such as a paste, is cut to 300
    /// with an alert that is not awaited. Exactly 301, usually one extra typed character, reverts
    /// to the previous text. Each assignment re-fires this handler, which then just updates the
    /// counter.
    /// </summary>
    public void EditorTextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        if (txtMessage.Text.Length > 301)
        {
          DisplayAlert("", "Message trimmed, max characters is  " + 300, "OK");
          txtMessage.Text = txtMessage.Text.Substring(0, 300);
        }
        else if (txtMessage.Text.Length == 301)
        {
          txtMessage.Text = e.OldTextValue;
        }

        lblCounter.Text = txtMessage.Text.Length + " of " + 300;

      }
      catch (Exception e1)
      {
        Logger.Error(e1);
      }
    }
    private async void CancelTapped(object sender, EventArgs e)
    {
      try
      {
        await Navigation.PopAsync();
      }
      catch (Exception ex)
      {
        Logger.Error(ex);
      }
    }
    /// <summary>
    /// Press feedback: the send button shrinks to 0.8 scale.
    /// </summary>
    void Button_Pressed(object sender, EventArgs e)
    {
      btnSend.Scale = 0.8f;
    }

    /// <summary>
    /// Restores full scale 100 ms after release.
    /// </summary>
    async void Button_Released(object sender, EventArgs e)
    {
      await Task.Delay(100);
      btnSend.Scale = 1f;
    }

  }
}
