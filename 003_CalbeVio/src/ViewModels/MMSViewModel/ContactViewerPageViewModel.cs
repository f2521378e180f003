/*
 * Backs a contact viewer page. The constructor takes a contact's name and phone numbers and keeps
 * them in bindable properties, alongside existing-contact name and number fields and two tap
 * commands. Every setter compares the new value with the stored one and raises a change
 * notification only when it differs, so bindings refresh once per real change.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.TextMessage;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.MMSViewModel
{
    public class ContactViewerPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private string name;
        /// <summary>
        /// Resolved from DependencyService in the constructor. It is public, so other code can
        /// replace it after construction.
        /// </summary>
        public IContactHelper oContactHelper;

        public string Name
        {
            get { return name; }
            set
            {
                // Ordinal comparison, so a change in letter case alone counts as a new value and
                // raises a notification.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty list, but the constructor replaces it with the caller's list, which
        /// may be null.
        /// </summary>
        private List<ContactNumber> phoneNumber = new List<ContactNumber>();

        public List<ContactNumber> PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                // List does not override Equals, so this is a reference check: assigning the same
                // list instance after changing its contents raises no notification.
                if (Equals(PhoneNumber, value))
                {
                    return;
                }

                phoneNumber = value;
                OnPropertyChanged();
            }
        }

        private string existingContactName;
        public string ExistingContactName
        {
            get { return existingContactName; }
            set
            {
                if (string.Equals(existingContactName, value, StringComparison.Ordinal))
                {
                    return;
                }
                existingContactName = value;
                OnPropertyChanged();
            }
        }

        private string existingContactNumber;
        public string ExistingContactNumber
        {
            get { return existingContactNumber; }
            set
            {
                if (string.Equals(existingContactNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                existingContactNumber = value;
                OnPropertyChanged();
            }
        }

        private ICommand cmdCreateNewContact;
        public ICommand CmdCreateNewContact
        {
            set { if (cmdCreateNewContact != value) { cmdCreateNewContact = value; OnPropertyChanged(); } }
            get => cmdCreateNewContact;
        }
        private ICommand cmdExistingContact;
        public ICommand CmdExistingContact
        {
            set { if (cmdExistingContact != value) { cmdExistingContact = value; OnPropertyChanged(); } }
            get => cmdExistingContact;
        }


        /// <summary>
        /// Assigning through the properties rather than the fields raises change notifications
        /// during construction.
        /// </summary>
        public ContactViewerPageViewModel(string name, List<ContactNumber> Numbers, List<string> Email)
        {
            Name = name;
            PhoneNumber = Numbers;
            oContactHelper = DependencyService.Get<IContactHelper>();
            // Both commands are created once here; their setters notify only if a different
            // instance is assigned later.
            CmdCreateNewContact = new Command(CreateNewContactTapped);
            CmdExistingContact = new Command(ExistingContactsTapped);
        }
        private async void ExistingContactsTapped(object obj)
        {
        }
        private void CreateNewContactTapped(object obj)
        {
        }
    }
}
