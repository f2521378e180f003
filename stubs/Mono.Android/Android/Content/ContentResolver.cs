// Stand-in for Android.Content.ContentResolver, ContentValues, ContentProviderOperation/Result, ClipboardManager/ClipData
// and Android.Database.ICursor (Mono.Android). The contacts provider takes batches: a raw contact inserted with its name and
// phone data rows becomes a contact in the device's address book (DeviceHub.AddressBook); other rows are applied to nothing
// (results carry no URIs). A query of the contacts lists them (the lookup key is the name), and a delete through a contact's
// lookup URI removes it; other queries find no rows, other deletes remove nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.OS;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        protected ContentResolver() { }

        /// <summary>
        /// This stub ignores selection, selectionArgs and sortOrder. It fills rows only for the
        /// contacts URI, putting the row number in "_id" and the contact's name in every other
        /// column. An Android provider filters and sorts by these arguments and fills each column
        /// from its own data.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // A null projection gives a cursor with no columns here. In Android, a null projection
            // returns all of the provider's columns.
            var cursor = new MatrixCursor(projection ?? Array.Empty<string>());
            if (uri.ToString() == Android.Provider.ContactsContract.Contacts.ContentUri.ToString())
                foreach (var (entry, id) in DeviceHub.AddressBook.Read().Select((e, i) => (e, i + 1)))
                    cursor.AddRow(cursor.GetColumnNames().Select(c => c == "_id" ? id : (object)entry.Name).ToArray());
            return cursor;
        }

        public ContentProviderResult[] ApplyBatch(string authority, IList<ContentProviderOperation> operations)
        {
            if (operations == null) throw new ArgumentNullException(nameof(operations));
            if (!(authority == "com.android.contacts" || authority == "contacts"))
                throw new Android.OS.RemoteException("Unknown authority " + authority);
            var added = new Dictionary<int, DeviceHub.AddressBookEntry>();
            var results = new ContentProviderResult[operations.Count];
            for (int i = 0; i < operations.Count; i++)
            {
                var op = operations[i];
                var uri = op.Uri.ToString();
                if (op.IsInsert && uri == Android.Provider.ContactsContract.RawContacts.ContentUri.ToString())
                    added[i] = new DeviceHub.AddressBookEntry();
                else if (op.IsInsert && uri == Android.Provider.ContactsContract.Data.ContentUri.ToString()
                    && op.BackReferences.TryGetValue("raw_contact_id", out var raw) && added.TryGetValue(raw, out var entry))
                {
                    string Value(string key) => op.Values.TryGetValue(key, out var v) ? Convert.ToString(v) : null;
                    if (Value("mimetype") == "vnd.android.cursor.item/name")
                        entry.Name = string.Join(" ", new[] { Value("data2"), Value("data3") }.Where(n => !string.IsNullOrWhiteSpace(n)));
                    else if (Value("mimetype") == "vnd.android.cursor.item/phone_v2" && !string.IsNullOrWhiteSpace(Value("data1")))
                        entry.Numbers.Add(Value("data1"));
                }
                else
                {
                    // Operations that are not a raw-contact insert or a matched data insert are
                    // applied to nothing here, and they report a count of 0 instead of being
                    // carried out.
                    results[i] = new ContentProviderResult(0);
                    continue;
                }
                // Inserts report a count of 1 with a null Uri here. In Android, the result of an
                // insert carries the URI of the new row.
                results[i] = new ContentProviderResult(1);
            }
            foreach (var entry in added.Values)
                entry.Number = entry.Numbers.FirstOrDefault();
            if (added.Count > 0)
                DeviceHub.AddressBook.Add(added.Values);
            return results;
        }

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
        {
            var lookup = Android.Provider.ContactsContract.Contacts.ContentLookupUri + "/";
            // The where and selectionArgs arguments are ignored. Only a contact lookup URI removes
            // anything, and the text after the prefix is taken as the contact's name.
            return url.ToString().StartsWith(lookup) ? DeviceHub.AddressBook.Remove(System.Uri.UnescapeDataString(url.ToString().Substring(lookup.Length))) : 0;
        }

        /// <summary>
        /// This stub stores nothing and always returns null. In Android, Insert returns the URI of
        /// the new row.
        /// </summary>
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) => null;
    }

    public sealed class ContentValues : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public ContentValues() { }
        public void Put(string key, string value) => values[key] = value;
        public void Put(string key, int value) => values[key] = value;
        public void Put(string key, long value) => values[key] = value;
        public void Put(string key, bool value) => values[key] = value;
        public void Put(string key, byte[] value) => values[key] = value;
        public void PutNull(string key) => values[key] = null;
        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var v) ? Box(v) : null;
        public string GetAsString(string key) => values.TryGetValue(key, out var v) ? v?.ToString() : null;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public ICollection<string> KeySet() => values.Keys.ToList();
        public int Size() => values.Count;

        static Java.Lang.Object Box(object v) => v switch
        {
            null => null,
            string s => s,
            int i => i,
            long l => l,
            bool b => b,
            byte[] bytes => bytes,
            _ => v.ToString(),
        };

        public override string ToString() => string.Join(" ", values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public class ContentProviderOperation : Java.Lang.Object
    {
        internal enum OpType { Insert, Update, Delete }

        ContentProviderOperation(Builder b)
        {
            Type = b.Type; Uri = b.Uri; Values = new Dictionary<string, object>(b.Values);
            BackReferences = new Dictionary<string, int>(b.BackReferences); Selection = b.Selection; SelectionArgs = b.SelectionArgs;
        }

        internal OpType Type { get; }
        public Android.Net.Uri Uri { get; }
        internal Dictionary<string, object> Values { get; }
        internal Dictionary<string, int> BackReferences { get; }
        internal string Selection { get; }
        internal string[] SelectionArgs { get; }
        public bool IsInsert => Type == OpType.Insert;
        public bool IsUpdate => Type == OpType.Update;
        public bool IsDelete => Type == OpType.Delete;

        public static Builder NewInsert(Android.Net.Uri uri) => new Builder(OpType.Insert, uri);
        public static Builder NewUpdate(Android.Net.Uri uri) => new Builder(OpType.Update, uri);
        public static Builder NewDelete(Android.Net.Uri uri) => new Builder(OpType.Delete, uri);

        public override string ToString() => Type + " " + Uri + " {" + string.Join(", ", Values.Select(kv => kv.Key + "=" + kv.Value)) + "}";

        public class Builder : Java.Lang.Object
        {
            internal readonly OpType Type;
            internal readonly Android.Net.Uri Uri;
            internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            internal readonly Dictionary<string, int> BackReferences = new Dictionary<string, int>();
            internal string Selection;
            internal string[] SelectionArgs;

            internal Builder(OpType type, Android.Net.Uri uri) { Type = type; Uri = uri ?? throw new ArgumentNullException(nameof(uri)); }

            public Builder WithValue(string key, Java.Lang.Object value)
            {
                Values[key] = value is Java.Lang.BoxedJavaValue b ? b.Value : value;
                return this;
            }

            public Builder WithValueBackReference(string key, int previousResult) { BackReferences[key] = previousResult; return this; }

            public Builder WithSelection(string selection, string[] selectionArgs) { Selection = selection; SelectionArgs = selectionArgs; return this; }

            public ContentProviderOperation Build() => new ContentProviderOperation(this);
        }
    }

    public class ContentProviderResult : Java.Lang.Object
    {
        public ContentProviderResult(Android.Net.Uri uri) { Uri = uri; }
        public ContentProviderResult(int count) { Count = new Java.Lang.Integer(count); }
        public Android.Net.Uri Uri { get; }
        public Java.Lang.Integer Count { get; }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        internal ClipboardManager() { }
        public ClipData PrimaryClip { get; set; }
        public bool HasPrimaryClip => PrimaryClip != null;
    }

    public class ClipData : Java.Lang.Object
    {
        ClipData(string label, string text) { Label = label; Text = text; }
        public string Label { get; }
        internal string Text { get; }
        public int ItemCount => 1;
        public Item GetItemAt(int index) => index == 0 ? new Item(Text) : throw new Java.Lang.IndexOutOfBoundsException(index.ToString());
        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);

        public class Item : Java.Lang.Object
        {
            internal Item(string text) { Text = text; }
            public string Text { get; }
        }
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }
        int Position { get; }
        string[] GetColumnNames();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        byte[] GetBlob(int columnIndex);
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        void Close();
        bool IsClosed { get; }
    }

    /// <summary>A cursor over rows held in memory.</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();

        public MatrixCursor(string[] columnNames) { columns = columnNames ?? Array.Empty<string>(); }

        /// <summary>
        /// Rows of any length are accepted here, and missing cells read as null. Android's
        /// MatrixCursor throws IllegalArgumentException when a row's length differs from the number
        /// of columns.
        /// </summary>
        public void AddRow(object[] columnValues) => rows.Add(columnValues ?? new object[columns.Length]);

        public int Count => rows.Count;
        public int Position { get; private set; } = -1;
        public bool IsClosed { get; private set; }
        public string[] GetColumnNames() => (string[])columns.Clone();
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        object Cell(int column)
        {
            if (IsClosed) throw new Java.Lang.IllegalStateException("cursor is closed");
            if (Position < 0 || Position >= rows.Count) throw new CursorIndexOutOfBoundsException(Position, rows.Count);
            if (column < 0 || column >= columns.Length) throw new Java.Lang.IllegalStateException("Couldn't read row " + Position + ", col " + column);
            var row = rows[Position];
            return column < row.Length ? row[column] : null;
        }

        public string GetString(int columnIndex) => Cell(columnIndex)?.ToString();
        public int GetInt(int columnIndex) => Convert.ToInt32(Cell(columnIndex) ?? 0);
        public long GetLong(int columnIndex) => Convert.ToInt64(Cell(columnIndex) ?? 0L);
        public byte[] GetBlob(int columnIndex) => Cell(columnIndex) as byte[];
        public bool MoveToPosition(int position)
        {
            if (position < 0 || position >= rows.Count) { Position = position < 0 ? -1 : rows.Count; return false; }
            Position = position;
            return true;
        }
        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToNext() => MoveToPosition(Position + 1);
        public void Close() => IsClosed = true;
    }

    public class CursorIndexOutOfBoundsException : Java.Lang.IndexOutOfBoundsException
    {
        public CursorIndexOutOfBoundsException(int index, int size) : base("Index " + index + " requested, with a size of " + size) { }
    }
}
