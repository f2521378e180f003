// Stand-in for Android.Runtime.JavaList<T>, JavaSet<T> and JavaDictionary<K,V> (Mono.Android): managed collections that
// are also Java objects (java.util.ArrayList/HashSet/HashMap), and the FromJniHandle/ToLocalJniHandle conversions that
// generated bindings use for java.util.List/Set/Map values.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    [Register("java/util/ArrayList", DoNotGenerateAcw = true)]
    public class JavaList<T> : Java.Lang.Object, IList<T>, IList
    {
        /// <summary>
        /// Elements live in a managed List&lt;T&gt; here, while Mono.Android's JavaList&lt;T&gt;
        /// keeps them in the Java ArrayList it wraps.
        /// </summary>
        readonly List<T> items;

        public JavaList() { items = new List<T>(); }
        public JavaList(IEnumerable<T> items) { this.items = new List<T>(items ?? Array.Empty<T>()); }

        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero) return null;
            var target = JniHandles.GetTarget(handle);
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) JniHandles.DeleteLocalRef(handle);
            if (target is JavaList<T> same) return same;
            // Any other target is copied element by element into a new list, so later changes to
            // the result do not reach the source; Mono.Android instead wraps the same
            // java.util.List, so both sides see every change.
            var list = new JavaList<T>();
            if (target is IEnumerable e)
                foreach (var o in e) list.Add(JavaConvert.To<T>(o));
            return list;
        }

        public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : JniHandles.NewLocalRef(items);

        public T this[int index] { get => items[index]; set => items[index] = value; }
        object IList.this[int index] { get => items[index]; set => items[index] = (T)value; }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        public void Add(T item) => items.Add(item);
        int IList.Add(object value) { items.Add((T)value); return items.Count - 1; }
        public void Clear() => items.Clear();
        public bool Contains(T item) => items.Contains(item);
        bool IList.Contains(object value) => value is T t && items.Contains(t);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public int IndexOf(T item) => items.IndexOf(item);
        int IList.IndexOf(object value) => value is T t ? items.IndexOf(t) : -1;
        public void Insert(int index, T item) => items.Insert(index, item);
        void IList.Insert(int index, object value) => items.Insert(index, (T)value);
        public bool Remove(T item) => items.Remove(item);
        void IList.Remove(object value) { if (value is T t) items.Remove(t); }
        public void RemoveAt(int index) => items.RemoveAt(index);
        public override string ToString() => "[" + string.Join(", ", items) + "]";
    }

    [Register("java/util/HashSet", DoNotGenerateAcw = true)]
    public class JavaSet<T> : Java.Lang.Object, ICollection<T>
    {
        /// <summary>
        /// A list with a Contains check keeps one copy of each item and enumerates in insertion
        /// order, whereas a java.util.HashSet enumerates in hash order.
        /// </summary>
        readonly List<T> items = new List<T>();

        public JavaSet() { }
        public JavaSet(IEnumerable<T> items) { if (items != null) foreach (var i in items) Add(i); }

        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero) return null;
            var target = JniHandles.GetTarget(handle);
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) JniHandles.DeleteLocalRef(handle);
            if (target is JavaSet<T> same) return same;
            var set = new JavaSet<T>();
            if (target is IEnumerable e)
                foreach (var o in e) set.Add(JavaConvert.To<T>(o));
            return set;
        }

        public static IntPtr ToLocalJniHandle(ICollection<T> items) => items == null ? IntPtr.Zero : JniHandles.NewLocalRef(items);

        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) { if (!items.Contains(item)) items.Add(item); }
        public void Clear() => items.Clear();
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public bool Remove(T item) => items.Remove(item);
        public override string ToString() => "[" + string.Join(", ", items) + "]";
    }

    [Register("java/util/HashMap", DoNotGenerateAcw = true)]
    public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
    {
        /// <summary>
        /// A null key throws here, as Dictionary&lt;K,V&gt; does, though java.util.HashMap accepts
        /// one.
        /// </summary>
        readonly Dictionary<K, V> items = new Dictionary<K, V>();

        public JavaDictionary() { }
        public JavaDictionary(IDictionary<K, V> items) { if (items != null) foreach (var kv in items) this.items[kv.Key] = kv.Value; }

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero) return null;
            var target = JniHandles.GetTarget(handle);
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) JniHandles.DeleteLocalRef(handle);
            if (target is JavaDictionary<K, V> same) return same;
            // As in JavaList<T>, any other target is copied rather than wrapped.
            var map = new JavaDictionary<K, V>();
            switch (target)
            {
                case IDictionary<K, V> typed:
                    foreach (var kv in typed) map[kv.Key] = kv.Value;
                    break;
                case IDictionary d:
                    foreach (DictionaryEntry de in d) map[JavaConvert.To<K>(de.Key)] = JavaConvert.To<V>(de.Value);
                    break;
                case IEnumerable e:
                    foreach (var o in e)
                    {
                        var t = o?.GetType();
                        if (t == null || !t.IsGenericType || t.GetGenericTypeDefinition() != typeof(KeyValuePair<,>)) continue;
                        map[JavaConvert.To<K>(t.GetProperty("Key").GetValue(o))] = JavaConvert.To<V>(t.GetProperty("Value").GetValue(o));
                    }
                    break;
            }
            return map;
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary) => dictionary == null ? IntPtr.Zero : JniHandles.NewLocalRef(dictionary);

        public V this[K key] { get => items[key]; set => items[key] = value; }
        public ICollection<K> Keys => items.Keys;
        public ICollection<V> Values => items.Values;
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(K key, V value) => items.Add(key, value);
        public void Add(KeyValuePair<K, V> item) => items.Add(item.Key, item.Value);
        public void Clear() => items.Clear();
        public bool Contains(KeyValuePair<K, V> item) => ((ICollection<KeyValuePair<K, V>>)items).Contains(item);
        public bool ContainsKey(K key) => items.ContainsKey(key);
        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => ((ICollection<KeyValuePair<K, V>>)items).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public bool Remove(K key) => items.Remove(key);
        public bool Remove(KeyValuePair<K, V> item) => ((ICollection<KeyValuePair<K, V>>)items).Remove(item);
        public bool TryGetValue(K key, out V value) => items.TryGetValue(key, out value);
        public override string ToString() => "{" + string.Join(", ", items) + "}";
    }
}
