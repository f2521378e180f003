/*
 * Backs a popup that offers three fixed contact numbers and closes once one is chosen. The
 * constructor fills PersonContacts, and assigning a different value to NumberAllVumbers calls
 * DeviceNumberSelect, which shows a toast and pops the popup stack.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using CalbeVio.Models;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    
    public class ContactsPopupViewModel
    {
        public static string appTest = "Braveto";
        
        /// <summary>
        /// Starts null, so the first non-null assignment always counts as a change.
        /// </summary>
        private PersonContacts numberAllVumbers;

        public INavigation Navigation { get; set; }
        
        /// <summary>
        /// List of all Vumbers
        /// </summary>
        public IList<PersonContacts> PersonContacts { get; private set; }

        /// <summary>
        /// Selects a Braveto.
        /// </summary>
        public PersonContacts NumberAllVumbers
        {
            get => numberAllVumbers;
            set
            {
                // Reassigning the same contact does nothing, so the toast and close happen only on
                // an actual change of selection.
                if (numberAllVumbers != value)
                {
                    numberAllVumbers = value;
                    DeviceNumberSelect();
                }
            }
        }

        public ContactsPopupViewModel(INavigation navigation)
        {
            Navigation = navigation;

            // Each entry pairs a number with an embedded SVG resource path; ids run 1 to 3.
            PersonContacts = new List<PersonContacts>();
            PersonContacts.Add(new PersonContacts { Id = 1, ContactNumber = "(555) 010 0131", DeviceIcon = "resource://CalbeVio.Resource.ic_device_mobile.svg" });
            PersonContacts.Add(new PersonContacts { Id = 2, ContactNumber = "(555) 010 1178", DeviceIcon = "resource://CalbeVio.Resource.ic_device_mobile.svg" });
            PersonContacts.Add(new PersonContacts { Id = 3, ContactNumber = "(555) 010 6478", DeviceIcon = "resource://CalbeVio.Resource.ic_device_phone.svg" });
        }
        
        private void DeviceNumberSelect()
        {
            UserDialogs.Instance.Toast("Number Selected");
            
            // Close popup page
            PopupNavigation.Instance.PopAsync();
        }
    }
}
