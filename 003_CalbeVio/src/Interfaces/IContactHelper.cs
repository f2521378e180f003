/*
 * Asynchronous device-contact operations: adding a contact by name, note and number, or with a
 * dictionary of phone numbers; deleting one by given name; an existence check; updating a
 * contact's number; and adding a parsed chat contact as a new contact or to an existing one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeVio.ViewModels.TextMessage;

namespace CalbeVio.Interfaces
{
    public interface IContactHelper
    {
        Task AddContact(string FirstName, string LastName, string Note, string PhoneNumber);
        Task AddContacts(string GivenName, string NickName, Dictionary<string, string> PhoneNumbers);
        Task DeleteContact(string GivenName);
        Boolean ContactExists(string GivenName, string NickName);
        Task<string> UpdateBravetoContact(string GivenName, string NickName, string GivenNumber);

        Task AddtoDeviceContacts(ChatPageViewModel.ContactParser oContactParser);

        Task AddtoExistingContacts(ChatPageViewModel.ContactParser oContactParser);
    }
}
