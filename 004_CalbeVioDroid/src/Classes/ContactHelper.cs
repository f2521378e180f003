/*
 * Writes contacts into the Android address book for shared Xamarin.Forms code, which reaches it
 * through the dependency registration below. There are two routes. The intent methods fill an
 * Android contact editor with a name plus ContentValues rows taken from a
 * ChatPageViewModel.ContactParser, and leave saving to the user. The batch methods write raw
 * contact and data rows straight through the ContentResolver without any screen. AddContacts first
 * awaits DeleteContact, so a display name is replaced rather than duplicated. The intent and batch
 * methods catch exceptions and only log them through the shared static logger.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Collections.Generic;
using CalbeVio.Droid.Classes;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Android.Database;
using Android.Provider;
using Rg.Plugins.Popup.Extensions;
using CalbeVio.Views;
using NLog;
using Android.Graphics;
using System.Threading.Tasks;
using System.Net.Http;
using System.IO;
using Java.Lang;
using static Android.Provider.ContactsContract;
using static Android.Provider.ContactsContract.CommonDataKinds;
using CalbeVio.ViewModels.TextMessage;

[assembly: Xamarin.Forms.Dependency(typeof(ContactHelper))]
namespace CalbeVio.Droid.Classes
{
    public class ContactHelper : IContactHelper
    {
        static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        List<string> vCard;
        /// <summary>
        /// Opens the system contact insert screen prefilled with one name and one phone number;
        /// nothing is stored until the user saves in that screen.
        /// </summary>
        public void AddContactWithUI(string Name, string PhoneNumber)
        {
            try
            {
                Logger.Debug("");
                // creates a new insert intent for a contact
                var activity = Xamarin.Forms.Forms.Context as Activity;
                Intent contactAddIntent = new Intent(Intent.ActionInsert);
                contactAddIntent.SetType(Android.Provider.ContactsContract.Contacts.ContentType);
                // sets a new name
                contactAddIntent.PutExtra(Android.Provider.ContactsContract.Intents.Insert.Name, Name);

                // sets a new number
                contactAddIntent.PutExtra(Android.Provider.ContactsContract.Intents.Insert.Phone, PhoneNumber);
                contactAddIntent.PutExtra(ContactsContract.Intents.ExtraForceCreate, true);
                activity.StartActivity(contactAddIntent);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }

        }

        /// <summary>
        /// Opens the contact editor for a new contact, prefilled from a parsed contact. Each
        /// present part of the parser becomes one ContentValues row carrying its Mimetype, and the
        /// rows travel together as the editor's data extra. The method contains no await, so it
        /// runs synchronously and returns an already completed task.
        /// </summary>
        public async Task AddtoDeviceContacts(ChatPageViewModel.ContactParser oContactParser)
        {
            try
            {
                var activity = Xamarin.Forms.Forms.Context as Activity;
                // Create new vcard
                Intent i = new Intent(Intent.ActionInsert, Android.Provider.ContactsContract.Data.ContentUri);
                i.SetType(Android.Provider.ContactsContract.Contacts.ContentType);
                // The name goes in as a plain extra, separate from the data rows, so it reaches
                // the editor even when every list below is empty.
                i.PutExtra("name", oContactParser.ContactName); //contact name

                List<IParcelable> ops = new List<IParcelable>();
                // Each entry's Key is cast to int as the phone type and its Value is the number;
                // e.g. a key whose int value is 2 with value "555" gives one row with type 2 and
                // number 555.
                foreach (var phone in oContactParser.PhoneNumber)
                {
                    ContentValues row1 = new ContentValues();
                    row1.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Phone.ContentItemType);
                    row1.Put(Phone.Number, phone.Value);
                    row1.Put(Phone.InterfaceConsts.Type, (int)phone.Key);
                    ops.Add(row1);
                }
                // Emails follow the phone pattern: the address goes in the Data column and the
                // cast key becomes its type.
                foreach (var phone in oContactParser.TotalEmails)
                {
                    ContentValues row2 = new ContentValues();
                    row2.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Email.ContentItemType);
                    row2.Put(Email.InterfaceConsts.Data, phone.Value);
                    row2.Put(Email.InterfaceConsts.Type, (int)phone.Key);
                    ops.Add(row2);
                }
                // The photo row is added only when bytes exist; Data15 is the blob column the
                // provider reads for a contact photo.
                if (oContactParser.PhototoBytes != null)
                {
                    ContentValues row3 = new ContentValues();
                    row3.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Photo.ContentItemType);
                    row3.Put(Photo.InterfaceConsts.Data15, oContactParser.PhototoBytes);
                    ops.Add(row3);
                }
                // A null LstAddresses or LstUrls throws here, and the catch ends the method before
                // the editor opens. Each address becomes one formatted string with its parts
                // joined by single spaces, so empty parts leave runs of spaces: street "5 Elm",
                // locality "Town", postcode "123" and the rest empty give "  5 Elm Town  123 ".
                if (oContactParser.LstAddresses.Count > 0)
                {
                    foreach (var address in oContactParser.LstAddresses)
                    {
                        string street = address.po + " " + address.ext + " " + address.street + " "
                        + address.locality + " " + address.region + " " + address.postcode + " " + address.country;
                        ContentValues row4 = new ContentValues();
                        row4.Put(ContactsContract.Data.InterfaceConsts.Mimetype, StructuredPostal.ContentItemType);
                        row4.Put(StructuredPostal.InterfaceConsts.FormattedAddress, street);
                        ops.Add(row4);
                    }
                }
                // Org and Title go into two separate organization rows, so when both are set the
                // list carries two organization entries rather than one combined row.
                if (!string.IsNullOrEmpty(oContactParser.Org))
                {
                    ContentValues row5 = new ContentValues();
                    row5.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Organization.ContentItemType);
                    row5.Put(Organization.InterfaceConsts.Data, oContactParser.Org);
                    ops.Add(row5);
                }
                if (!string.IsNullOrEmpty(oContactParser.Title))
                {
                    ContentValues row6 = new ContentValues();
                    row6.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Organization.ContentItemType);
                    row6.Put(Organization.Title, oContactParser.Title);
                    ops.Add(row6);
                }
                // Birthday and Note are checked only for null, unlike Org and Title, so an empty
                // string still adds a row.
                if (oContactParser.Birthday != null)
                {
                    ContentValues row7 = new ContentValues();
                    row7.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Android.Provider.ContactsContract.CommonDataKinds.Event.ContentItemType);
                    row7.Put(Android.Provider.ContactsContract.CommonDataKinds.Event.InterfaceConsts.Data, oContactParser.Birthday);
                    ops.Add(row7);
                }
                if (oContactParser.Note != null)
                {
                    ContentValues row8 = new ContentValues();
                    row8.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Note.ContentItemType);
                    row8.Put(ContactsContract.CommonDataKinds.Note.InterfaceConsts.Data1, oContactParser.Note);
                    ops.Add(row8);
                }
                if (oContactParser.LstUrls.Count > 0)
                {
                    foreach (var website in oContactParser.LstUrls)
                    {
                        ContentValues row9 = new ContentValues();
                        row9.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Website.ContentItemType);
                        row9.Put(Website.Url, website.Value);
                        row9.Put(Website.InterfaceConsts.Type, (int)website.Key);
                        ops.Add(row9);
                    }
                }
                // The rows go under the data key, which the contacts editor reads as prefilled
                // fields; the insert happens only when the user saves there.
                i.PutParcelableArrayListExtra("data", ops);
                activity.StartActivity(i);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }

        }

        /// <summary>
        /// Builds the same rows as AddtoDeviceContacts, but the insert-or-edit action lets the user
        /// pick an existing contact to merge them into, or create a new one. Keep both row builders
        /// in step when changing either.
        /// </summary>
        public async Task AddtoExistingContacts(ChatPageViewModel.ContactParser oContactParser)
        {
            try
            {
                var activity = Xamarin.Forms.Forms.Context  as Activity ;
                // Create new vcard
                Intent i = new Intent(Intent.ActionInsertOrEdit);
                // This is the single-item contact type, where AddtoDeviceContacts sets the
                // directory type.
                i.SetType(Android.Provider.ContactsContract.Contacts.ContentItemType);
                i.PutExtra("name", oContactParser.ContactName); //contact name

                List<IParcelable> ops = new List<IParcelable>();
                foreach (var phone in oContactParser.PhoneNumber)
                {
                    ContentValues row1 = new ContentValues();
                    row1.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Phone.ContentItemType);
                    row1.Put(Phone.Number, phone.Value);
                    row1.Put(Phone.InterfaceConsts.Type, (int)phone.Key);
                    ops.Add(row1);
                }
                foreach (var phone in oContactParser.TotalEmails)
                {
                    ContentValues row2 = new ContentValues();
                    row2.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Email.ContentItemType);
                    row2.Put(Email.InterfaceConsts.Data, phone.Value);
                    row2.Put(Email.InterfaceConsts.Type, (int)phone.Key);
                    ops.Add(row2);
                }
                if (oContactParser.PhototoBytes != null)
                {
                    ContentValues row3 = new ContentValues();
                    row3.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Photo.ContentItemType);
                    row3.Put(Photo.InterfaceConsts.Data15, oContactParser.PhototoBytes);
                    ops.Add(row3);
                }
                if (oContactParser.LstAddresses.Count > 0)
                {
                    foreach (var address in oContactParser.LstAddresses)
                    {
                        string street = address.po + " " + address.ext + " " + address.street + " "
                        + address.locality + " " + address.region + " " + address.postcode + " " + address.country;
                        ContentValues row4 = new ContentValues();
                        row4.Put(ContactsContract.Data.InterfaceConsts.Mimetype, StructuredPostal.ContentItemType);
                        row4.Put(StructuredPostal.InterfaceConsts.FormattedAddress, street);
                        ops.Add(row4);
                    }
                }
                if (!string.IsNullOrEmpty(oContactParser.Org))
                {
                    ContentValues row5 = new ContentValues();
                    row5.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Organization.ContentItemType);
                    row5.Put(Organization.InterfaceConsts.Data, oContactParser.Org);
                    ops.Add(row5);
                }
                if (!string.IsNullOrEmpty(oContactParser.Title))
                {
                    ContentValues row6 = new ContentValues();
                    row6.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Organization.ContentItemType);
                    row6.Put(Organization.Title, oContactParser.Title);
                    ops.Add(row6);
                }
                if (oContactParser.Birthday != null)
                {
                    ContentValues row7 = new ContentValues();
                    row7.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Android.Provider.ContactsContract.CommonDataKinds.Event.ContentItemType);
                    row7.Put(Android.Provider.ContactsContract.CommonDataKinds.Event.InterfaceConsts.Data, oContactParser.Birthday);
                    ops.Add(row7);
                }
                if (oContactParser.Note != null)
                {
                    ContentValues row8 = new ContentValues();
                    row8.Put(ContactsContract.Data.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Note.ContentItemType);
                    row8.Put(ContactsContract.CommonDataKinds.Note.InterfaceConsts.Data1, oContactParser.Note);
                    ops.Add(row8);
                }
                if (oContactParser.LstUrls.Count > 0)
                {
                    foreach (var website in oContactParser.LstUrls)
                    {
                        ContentValues row9 = new ContentValues();
                        row9.Put(ContactsContract.Data.InterfaceConsts.Mimetype, Website.ContentItemType);
                        row9.Put(Website.Url, website.Value);
                        row9.Put(Website.InterfaceConsts.Type, (int)website.Key);
                        ops.Add(row9);
                    }
                }
                i.PutParcelableArrayListExtra("data", ops);
                activity.StartActivity(i);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Writes a contact directly through the ContentResolver in one batch, with no screen, and
        /// then shows a toast with the number. When the batch throws, for example on a
        /// SecurityException without contacts write permission, the toast is skipped and the error
        /// is only logged.
        /// </summary>
        public async Task AddContact(string FirstName, string LastName, string Note, string PhoneNumber)
        {
            try
            {
                Context oCTX = Android.App.Application.Context;
                Logger.Debug("");
                List<ContentProviderOperation> ops = new List<ContentProviderOperation>();
                // The raw contact insert is the first operation, so this index is 0. Each later
                // back reference tells the provider to fill RawContactId with the id that
                // operation produced.
                int rawContactInsertIndex = ops.Count;
                var builder = ContentProviderOperation.NewInsert(RawContacts.ContentUri);
                // Null account type and name create a raw contact tied to no sync account, stored
                // only on the device.
                builder.WithValue(RawContacts.InterfaceConsts.AccountType, null);
                builder.WithValue(RawContacts.InterfaceConsts.AccountName, null);
                ops.Add(builder.Build());
                builder = ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                builder.WithValueBackReference(Android.Provider.ContactsContract.Data.InterfaceConsts.RawContactId, rawContactInsertIndex);
                builder.WithValue(Android.Provider.ContactsContract.Data.InterfaceConsts.Mimetype, StructuredName.ContentItemType);
                builder.WithValue(StructuredName.FamilyName, LastName);
                builder.WithValue(StructuredName.GivenName, FirstName);
                ops.Add(builder.Build());
                builder = ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                builder.WithValueBackReference(Android.Provider.ContactsContract.Data.InterfaceConsts.RawContactId, rawContactInsertIndex);
                builder.WithValue(Android.Provider.ContactsContract.Data.InterfaceConsts.Mimetype, Phone.ContentItemType);
                builder.WithValue(Phone.Number, PhoneNumber);
                // The Custom type makes the provider show the Label column, so the number appears
                // as Primary Phone instead of a standard type name.
                builder.WithValue(Phone.InterfaceConsts.Type, (int)PhoneDataKind.Custom);
                builder.WithValue(Phone.InterfaceConsts.Label, "Primary Phone");
                ops.Add(builder.Build());

                // All three inserts are applied in one call; any exception from it skips the toast
                // below.
                ContentProviderResult[] res = Android.App.Application.Context.ContentResolver.ApplyBatch(ContactsContract.Authority, ops);
                Toast.MakeText(oCTX, "Contact Number " + PhoneNumber + " added successfully in Contacts", ToastLength.Short).Show();
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Replaces any contact whose display name equals GivenName. The awaited DeleteContact
        /// removes matches first. One batch then inserts a new raw contact with that name, the app
        /// icon as photo, and one phone row per dictionary entry. An empty dictionary still yields
        /// a contact with only a name and a photo.
        /// </summary>
        public async Task AddContacts(string GivenName, string NickName, Dictionary<string, string> PhoneNumbers)
        {
            Logger.Debug("");
            try
            {
                await DeleteContact(GivenName);
                List<ContentProviderOperation> ops = new List<ContentProviderOperation>();

                // This is zero here as well; the name, the photo and every phone row refer back to
                // the raw contact insert at index 0.
                int rawContactInsertIndex = ops.Count;
                var builder = ContentProviderOperation.NewInsert(RawContacts.ContentUri);
                builder.WithValue(RawContacts.InterfaceConsts.AccountType, null);
                builder.WithValue(RawContacts.InterfaceConsts.AccountName, null);
                ops.Add(builder.Build());
                builder = ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                builder.WithValueBackReference(Android.Provider.ContactsContract.Data.InterfaceConsts.RawContactId, rawContactInsertIndex);
                builder.WithValue(Android.Provider.ContactsContract.Data.InterfaceConsts.Mimetype, StructuredName.ContentItemType);
                builder.WithValue(StructuredName.GivenName, GivenName);
                ops.Add(builder.Build());

                // The app icon is decoded and PNG-encoded into bytes for the photo's Data15
                // column; PNG is lossless, so the quality argument 0 does not change the image.
                Bitmap bitmap = BitmapFactory.DecodeResource(Forms.Context.Resources, Resource.Mipmap.icon);
                MemoryStream stream = new MemoryStream();
                bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                var avatar = stream.ToArray();
                builder = ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, rawContactInsertIndex);
                builder.WithValue(ContactsContract.CommonDataKinds.Photo.InterfaceConsts.Data15, avatar);
                builder.WithValue(ContactsContract.CommonDataKinds.Photo.InterfaceConsts.Mimetype, ContactsContract.CommonDataKinds.Photo.ContentItemType);
                ops.Add(builder.Build());
                // Key is the number and Value the custom label; e.g. an entry "5551234" to
                // "Office" adds number 5551234 labelled Office. Dictionary keys are unique, so
                // each number is added once.
                foreach (KeyValuePair<string, string> oEntry in PhoneNumbers)
                {
                    builder = ContentProviderOperation.NewInsert(Android.Provider.ContactsContract.Data.ContentUri);
                    builder.WithValueBackReference(ContactsContract.Data.InterfaceConsts.RawContactId, rawContactInsertIndex);
                    builder.WithValue(Android.Provider.ContactsContract.Data.InterfaceConsts.Mimetype, Phone.ContentItemType);
                    builder.WithValue(Phone.Number, oEntry.Key);
                    builder.WithValue(Phone.InterfaceConsts.Type, (int)PhoneDataKind.Custom);
                    builder.WithValue(Phone.InterfaceConsts.Label, oEntry.Value);
                    ops.Add(builder.Build());
                }
                ContentProviderResult[] res = Android.App.Application.Context.ContentResolver.ApplyBatch(ContactsContract.Authority, ops);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
        }


        /// <summary>
        /// Scans every contact, reading its lookup key and display name, and deletes each one whose
        /// name equals GivenName by ordinal, case-sensitive string comparison. All matches are
        /// removed, not only the first.
        /// </summary>
        public async Task DeleteContact(string GivenName)
        {
            Logger.Debug("");
            try
            {
                string[] projection = { ContactsContract.Contacts.InterfaceConsts.LookupKey, ContactsContract.Contacts.InterfaceConsts.DisplayName };
                // No selection is passed, so the cursor covers every contact; a null cursor skips
                // the loop and nothing is deleted.
                ICursor resolver = Android.App.Application.Context.ContentResolver.Query(ContactsContract.Contacts.ContentUri, projection, null, null, null);
                try
                {
                while (resolver != null && resolver.MoveToNext())
                {
                    // Column indexes 0 and 1 follow the projection order: lookup key, then display
                    // name.
                    var lookupkey = resolver.GetString(0);
                    var name = resolver.GetString(1);
                    if (name == GivenName)
                    {
                        // Deleting through the lookup URI removes the aggregated contact together
                        // with its raw contacts.
                        var uri = Android.Net.Uri.WithAppendedPath(ContactsContract.Contacts.ContentLookupUri, lookupkey);
                        var result = Android.App.Application.Context.ContentResolver.Delete(uri, null, null);

                    }
                }
                }
                finally
                {
                    // Runs even when a delete throws, so the cursor is released before the outer
                    // catch logs the error.
                    resolver?.Close();
                }
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
        }

        public bool ContactExists(string GivenName, string NickName)
        {
            var bresult = false;
            Logger.Debug("");
            try
            {
                Android.Net.Uri lookupUri = Android.Provider.ContactsContract.Contacts.ContentUri;
                string[] mProjection = { ContactsContract.Contacts.InterfaceConsts.DisplayName };
                string mSelectionClause_ContactName = GivenName;
                string mSelectionClause = ContactsContract.Contacts.InterfaceConsts.DisplayName + " = '" + mSelectionClause_ContactName + "'";
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
            return bresult;
        }

        public Task<string> UpdateBravetoContact(string GivenName, string NickName, string GivenNumber)
        {
            return null;
        }

    }
}
