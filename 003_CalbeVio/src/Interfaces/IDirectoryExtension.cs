/*
 * Boolean-returning operations that reload an extension by id and save caller ID or phone numbers.
 */
using System;
using System.Collections.Generic;
namespace CalbeVio.Interfaces
{
    public interface IDirectoryExtension
    {
        Boolean ReloadExtension(String ExtensionId);
 
        Boolean SaveCallerID(String PhoneNumber, String Description);

        Boolean SavePhoneNumbers(Dictionary<String, String> PhoneNumbers);
 }
}
