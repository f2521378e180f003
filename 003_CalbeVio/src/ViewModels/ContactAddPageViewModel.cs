/*
 * Backs a page that adds a new device contact for a number passed in by the caller. The
 * constructor resolves IContactHelper through DependencyService, builds SaveContactCommand and
 * fills ContactList from DeviceContacts.oContactList, which later serves as the snapshot for
 * duplicate checks. The ContactName and ContactNumber setters keep IsValid true only while both
 * are non-empty. Saving runs SaveContact, which normalises the number, rejects duplicates and
 * badly sized numbers, and writes the contact through the helper. It then pops the page and
 * broadcasts RefreshContacts.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NLog;
using PhoneNumbers;
using Plugin.AudioRecorder;
using Plugin.ContactService.Shared;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace CalbeVio.ViewModels
{
    public class ContactAddPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Resolved in the constructor from DependencyService and used only by SaveContact to write
        /// the new contact.
        /// </summary>
        public IContactHelper oContactHelper;

        public DialPadPageViewModel oDialPadPageViewModel;
        public INavigation Navigation;

        public ContactAddPageViewModel(string number, INavigation navigation)
        {
            try
            {
                // Assigns the backing field rather than ContactNumber, so IsValid is not
                // recomputed here and stays false until ContactName is set to a non-empty value.
                contactNumber = number;
                Navigation = navigation;
                oContactHelper = DependencyService.Get<IContactHelper>();

                SaveContactCommand = new Command(async () =>
                {
                    await SaveContact();
                });
                // RefreshData contains no await, so the copy finishes before the constructor
                // returns even though the returned task is not awaited.
                RefreshData();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        public ICommand SaveContactCommand { get; }

        private ObservableCollection<Contact> contactList = new ObservableCollection<Contact>();
        public ObservableCollection<Contact> ContactList
        {
            get
            {
                return contactList;
            }
            set
            {
                if (Equals(ContactList, value))
                {
                    return;
                }
                contactList = value;
                OnPropertyChanged(nameof(ContactList));
            }
        }

        /// <summary>
        /// Rebuilds ContactList in place rather than replacing the collection, so bound views
        /// receive Clear and Add notifications on the same instance.
        /// </summary>
        async Task RefreshData([CallerMemberName] string CallerName = "")
        {
            try
            {
                ContactList.Clear();
                foreach (var itm in DeviceContacts.oContactList)
                {
                    ContactList.Add(itm);
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        string contactName;

        public string ContactName
        {
            get
            {
                return contactName;
            }

            set
            {
                if (string.Equals(contactName, value, StringComparison.Ordinal))
                {
                    return;
                }
                contactName = value;
                // Example: name "Ann" with an empty number gives false; setting ContactNumber to
                // "0412345678" afterwards makes it true through the matching line in that setter.
                IsValid = !string.IsNullOrEmpty(contactName) && !string.IsNullOrEmpty(contactNumber);
                OnPropertyChanged(nameof(ContactName));
            }
        }

        bool isValid;

        public bool IsValid
        {
            get
            {
                return isValid;
            }

            set
            {
                if (isValid == value)
                {
                    return;
                }

                isValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }

        string nickName;

        public string NickName
        {
            get
            {
                return nickName;
            }

            set
            {
                if (string.Equals(nickName, value, StringComparison.Ordinal))
                {
                    return;
                }
                nickName = value;
                OnPropertyChanged(nameof(NickName));
            }
        }

        string note;

        public string Note
        {
            get
            {
                return note;
            }

            set
            {
                if (string.Equals(note, value, StringComparison.Ordinal))
                {
                    return;
                }
                note = value;
                OnPropertyChanged(nameof(Note));
            }
        }

        string contactNumber;

        public string ContactNumber
        {
            get
            {
                return contactNumber;
            }

            set
            {
                if (string.Equals(contactNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                contactNumber = value;
                IsValid = !string.IsNullOrEmpty(contactName) && !string.IsNullOrEmpty(contactNumber);
                OnPropertyChanged(nameof(ContactNumber));
            }
        }

        /// <summary>
        /// Checks run in order: empty name or number, then a duplicate in the ContactList snapshot,
        /// then a digits-only length of 8 to 10. Each failing check shows a message and returns
        /// without writing. Exceptions from any step are logged, not shown to the user.
        /// </summary>
        private async Task SaveContact()
        {
            try
            {
                // Both validation and storage use this stripped form, not the raw text the user
                // typed.
                var tempContact = Utilities.StripNonNumeric(ContactNumber, false);
                if (!string.IsNullOrEmpty(ContactName) && !string.IsNullOrEmpty(tempContact))
                {
                    try
                    {
                        // A duplicate is found only when some stored number string equals the
                        // stripped number exactly.
                        var nuExist = ContactList.Any(i => i.Numbers.Any(j => j.Equals(tempContact)));
                        if (nuExist)
                        {
                            UserDialogs.Instance.Alert("This number already Exists in your device Contacts");
                            return;
                        }
                        else
                        {
                            // Example: a stripped value of "5551234567" has 10 digits and passes,
                            // while "1234567" (7 digits) or "12345678901" (11 digits) shows
                            // AppConstants.ContactValidation.
                            if (!Regex.IsMatch(tempContact, "^\\d+$") || tempContact.Length < 8 || tempContact.Length > 10)
                            {
                                Utilities.ToastMessage(AppConstants.ContactValidation);
                                return;
                            }

                            // The contact is written before the page is popped. RefreshContacts is
                            // sent only after both awaits succeed, so a failed add leaves the page
                            // open and sends no broadcast.
                            await oContactHelper.AddContact(ContactName, NickName, Note, tempContact);
                            await Navigation.PopAsync();

                            MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(exception);
                    }
                }
                else
                {
                    Utilities.ToastMessage("Name and Number Should not be Empty");
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
    }
}
