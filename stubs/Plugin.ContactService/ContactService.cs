// Stand-in for Plugin.ContactService (the NuGet package is not served here): the phone's address book as the app reads it
// through CrossContactService.Current.GetContactListAsync(): the device's contacts.json (DeviceHub.AddressBook).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeviceHub;
using Plugin.ContactService.Shared;

namespace Plugin.ContactService.Shared
{
    public class Contact
    {
        public string Name { get; set; }
        /// <summary>The first phone number.</summary>
        public string Number { get; set; }
        /// <summary>All of the contact's phone numbers.</summary>
        public List<string> Numbers { get; set; } = new List<string>();
    }
}

namespace Plugin.ContactService
{
    public static class CrossContactService
    {
        public static DeviceContactService Current { get; } = new DeviceContactService();
    }

    public sealed class DeviceContactService
    {
        public Task<IList<Contact>> GetContactListAsync()
        {
            return Task.Run<IList<Contact>>(() =>
            {
                var contacts = AddressBook.Read().Select(e => new Contact { Name = e.Name, Number = e.Number, Numbers = e.Numbers }).ToList();
                foreach (var contact in contacts)
                {
                    var numbers = (contact.Numbers ?? new List<string>()).Where(n => !string.IsNullOrWhiteSpace(n)).ToList();
                    if (!string.IsNullOrWhiteSpace(contact.Number) && !numbers.Contains(contact.Number))
                        numbers.Insert(0, contact.Number);
                    contact.Numbers = numbers;
                    contact.Number = numbers.FirstOrDefault();
                }
                return contacts;
            });
        }
    }
}
