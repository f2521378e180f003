// Stand-in for Android.Provider.ContactsContract and PhoneDataKind (Mono.Android): the contacts provider's public
// constants (authority, content URIs, column names and MIME types) as Android defines them.
using Uri = Android.Net.Uri;

namespace Android.Provider
{
    /// <summary>
    /// Only six of Android's phone types are named here. Other Android values such as 4 (work fax),
    /// 5 (home fax) or 6 (pager) are valid numbers but have no member.
    /// </summary>
    public enum PhoneDataKind
    {
        Custom = 0,
        Home = 1,
        Mobile = 2,
        Work = 3,
        Other = 7,
        Main = 12,
    }

    public sealed class ContactsContract
    {
        public const string Authority = "com.android.contacts";
        public static Uri AuthorityUri => Uri.Parse("content://" + Authority);

        public sealed class Contacts
        {
            public const string ContentType = "vnd.android.cursor.dir/contact";
            public const string ContentItemType = "vnd.android.cursor.item/contact";
            public static Uri ContentUri => Uri.Parse("content://com.android.contacts/contacts");
            public static Uri ContentLookupUri => Uri.Parse("content://com.android.contacts/contacts/lookup");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string LookupKey = "lookup";
                public const string DisplayName = "display_name";
            }
        }

        public sealed class Intents
        {
            public const string ExtraForceCreate = "com.android.contacts.action.FORCE_CREATE";

            public sealed class Insert
            {
                public const string Name = "name";
                public const string Phone = "phone";
                public const string Email = "email";
                public const string Data = "data";
            }
        }

        public sealed class Data
        {
            public static Uri ContentUri => Uri.Parse("content://com.android.contacts/data");

            public static class InterfaceConsts
            {
                public const string Mimetype = "mimetype";
                public const string RawContactId = "raw_contact_id";
                public const string Data1 = "data1";
            }
        }

        public sealed class RawContacts
        {
            public static Uri ContentUri => Uri.Parse("content://com.android.contacts/raw_contacts");

            public static class InterfaceConsts
            {
                public const string AccountType = "account_type";
                public const string AccountName = "account_name";
                public const string ContactId = "contact_id";
            }
        }

        public sealed class PhoneLookup
        {
            public static Uri ContentFilterUri => Uri.Parse("content://com.android.contacts/phone_lookup");
        }

        public sealed class CommonDataKinds
        {
            public sealed class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public const string Number = "data1";

                public static class InterfaceConsts
                {
                    public const string Data1 = "data1";
                    public const string Data2 = "data2";
                    public const string Data3 = "data3";
                    public const string Data5 = "data5";
                    public const string Type = "data2";
                    public const string Label = "data3";
                }
            }

            public sealed class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";

                public static class InterfaceConsts
                {
                    public const string Data = "data1";
                    public const string Type = "data2";
                }
            }

            public sealed class Photo
            {
                public const string ContentItemType = "vnd.android.cursor.item/photo";

                public static class InterfaceConsts
                {
                    public const string Data15 = "data15";
                    public const string Mimetype = "mimetype";
                }
            }

            public sealed class StructuredPostal
            {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";

                public static class InterfaceConsts
                {
                    public const string FormattedAddress = "data1";
                }
            }

            public sealed class Organization
            {
                public const string ContentItemType = "vnd.android.cursor.item/organization";
                public const string Title = "data4";

                public static class InterfaceConsts
                {
                    public const string Data = "data1";
                }
            }

            public sealed class Event
            {
                public const string ContentItemType = "vnd.android.cursor.item/contact_event";

                public static class InterfaceConsts
                {
                    public const string Data = "data1";
                }
            }

            public sealed class Note
            {
                public const string ContentItemType = "vnd.android.cursor.item/note";

                public static class InterfaceConsts
                {
                    public const string Data1 = "data1";
                }
            }

            public sealed class Website
            {
                public const string ContentItemType = "vnd.android.cursor.item/website";
                public const string Url = "data1";

                public static class InterfaceConsts
                {
                    public const string Type = "data2";
                }
            }

            public sealed class StructuredName
            {
                public const string ContentItemType = "vnd.android.cursor.item/name";
                public const string GivenName = "data2";
                public const string FamilyName = "data3";
            }
        }
    }
}
