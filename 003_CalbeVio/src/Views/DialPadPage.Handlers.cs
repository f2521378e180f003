/*
 * Handles dial-pad events. The zero key sends "0" on a tap and "+" on a long press, and a tap on a
 * suggested contact copies its number into the view model. Each change to the destination text
 * rebuilds the suggestion list from the loaded contacts. Every handler catches and logs its
 * exceptions instead of passing them to the UI event.
 */
using CalbeVio.CustomControls;
using CalbeVio.Helper;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using static CalbeVio.Helper.Utilities;
using CalbeVio.Interfaces;
using Plugin.ContactService.Shared;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Settings;

namespace CalbeVio.Views
{
    public partial class DialPadPage : ContentPage, IView
    {

        private void SetZeroButtonEffects()
        {
            try
            {
                zeroButton.Effects.Add(new PressedEffect());
                PressedEffect.SetLongTapCommand(zeroButton, oDialPadPageViewModel.AddCharCommand);
                PressedEffect.SetTapCommand(zeroButton, oDialPadPageViewModel.AddCharCommand);
                // Tap and long press both go to AddCharCommand; only the parameter tells them
                // apart.
                PressedEffect.SetLongParameter(zeroButton, "+");
                PressedEffect.SetTapParameter(zeroButton, "0");
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        public async Task Clear()
        {
            try
            {
                // Queued on the main thread and not awaited, so Clear completes before the text is
                // emptied.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try{ this.txtDestination.Text = ""; }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        private async void lstData_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tapped item that is not a Contact leaves contact null; the exception is logged
                // and SelectedItem is not reset.
                Contact contact = e.Item as Contact;
                oDialPadPageViewModel.InputString = contact.Number;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private async void txtDestination_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The entry is made editable again on each text change.
                this.txtDestination.IsReadOnly = false;
                // With e null and a non-blank input, neither branch runs and the suggestions stay
                // as they are.
                if ((e != null) && !string.IsNullOrWhiteSpace(oDialPadPageViewModel.InputString))
                {
                    // Numbers are matched against the raw input and the FormatText form, so a
                    // stored number containing either one is listed.
                    var compareInputString = AppConstants.FormatText(oDialPadPageViewModel.InputString);
                    // The search runs only after device contacts are loaded; until then a wait
                    // toast appears if the contacts setting is on.
                    if (DeviceContacts.Retrieved)
                    {
                        oDialPadPageViewModel.DisplayText = this.txtDestination.Text;
                        var displayText = new string(e.NewTextValue.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());
                        var tmpList = new ObservableCollection<Contact>();

                        foreach (var contact in oDialPadPageViewModel.ContactList)
                        {
                            // Distinct keeps a contact's repeated number from showing twice.
                            // Example: input "55" with numbers "5551", "5551" and "1234" gives a
                            // single row for "5551".
                            foreach (var number in contact.Numbers.Distinct())
                            {
                                if (number.Contains(oDialPadPageViewModel.InputString) || number.Contains(compareInputString))
                                {
                                    tmpList.Add(new Contact { Name = contact.Name, Number = number });
                                }
                            }
                        }

                        // The suggestion list is replaced as a whole rather than changed item by
                        // item.
                        oDialPadPageViewModel.TempContactList = new ObservableCollection<Contact>(tmpList);
                    }
                    else if (AppSettingsPageViewModel.useContacts)
                    {
                        ToastMessage(AppConstants.WaitForContacts);
                    }
                }
                else if (string.IsNullOrWhiteSpace(oDialPadPageViewModel.InputString))
                {
                    // Blank input empties the suggestions.
                    var tmpList = new ObservableCollection<Contact>();
                    oDialPadPageViewModel.TempContactList = new ObservableCollection<Contact>(tmpList);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
