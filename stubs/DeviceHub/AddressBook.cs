// Stand-in for the phone's contacts store (part of the device stand-in, stubs/Device): contacts.json in its data folder, an
// array of {"Name": "...", "Number": "...", "Numbers": ["...", ...]}; without the file the phone has none. The
// Plugin.ContactService stand-in reads it; the Android contacts provider stand-in (ContentResolver) lists, adds and removes.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace DeviceHub
{
    public class AddressBookEntry
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public List<string> Numbers { get; set; } = new List<string>();
    }

    public static class AddressBook
    {
        static readonly object Gate = new object();
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, WriteIndented = true };

        public static List<AddressBookEntry> Read()
        {
            lock (Gate)
            {
                var path = Phone.PathOf("contacts.json");
                if (!File.Exists(path)) return new List<AddressBookEntry>();
                return JsonSerializer.Deserialize<List<AddressBookEntry>>(File.ReadAllText(path), Options) ?? new List<AddressBookEntry>();
            }
        }

        public static void Add(IEnumerable<AddressBookEntry> entries)
        {
            lock (Gate)
            {
                var all = Read();
                all.AddRange(entries);
                File.WriteAllText(Phone.PathOf("contacts.json"), JsonSerializer.Serialize(all, Options));
            }
        }

        /// <summary>Removes the contacts of that name; returns how many.</summary>
        public static int Remove(string name)
        {
            lock (Gate)
            {
                var all = Read();
                int removed = all.RemoveAll(e => e.Name == name);
                if (removed > 0) File.WriteAllText(Phone.PathOf("contacts.json"), JsonSerializer.Serialize(all, Options));
                return removed;
            }
        }
    }
}
