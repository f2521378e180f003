// Stand-in for the JVM's object space: with no JVM, a "Java object" is a C# object, and a JNI reference is a handle (an
// IntPtr) into this table. Strings, arrays and collections get a fresh handle each time (like JNI local references, and
// DeleteLocalRef frees them); any other object keeps one handle for its life, so that the same Java-side object always
// comes back as the same managed peer. A managed peer (Java.Lang.Object/Throwable) made in C# is its own Java object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>A class object: what FindClass/GetObjectClass/JniType.PeerReference refer to.</summary>
    public sealed class JavaClassRef
    {
        internal JavaClassRef(string name) { Name = name; }
        /// <summary>JNI name, e.g. "com/twilio/voice/Call".</summary>
        public string Name { get; }
        public override string ToString() => "class " + Name.Replace('/', '.');
    }

    public static class JniHandles
    {
        sealed class Entry
        {
            public object Target;
            public IJavaPeerable Peer;
            public bool Transient;
        }

        static readonly object Gate = new object();
        static long next = 0x10000;
        static readonly Dictionary<IntPtr, Entry> entries = new Dictionary<IntPtr, Entry>();
        static readonly Dictionary<object, IntPtr> stable = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr>(StringComparer.Ordinal);

        static IntPtr Add(Entry e)
        {
            var h = (IntPtr)(next += 8);
            entries[h] = e;
            return h;
        }

        static bool IsValueLike(object value) =>
            value is string || value is Array || value is ValueType || (value is IEnumerable && !(value is IJavaObject));

        /// <summary>A reference to value as a Java object: a peer's own handle, a fresh handle for a string, array,
        /// boxed value or collection, else the object's one stable handle. Null gives IntPtr.Zero.</summary>
        public static IntPtr NewLocalRef(object value)
        {
            switch (value)
            {
                case null: return IntPtr.Zero;
                case IJavaObject peer: return peer.Handle;
                case JniObjectReference r: return r.Handle;
            }
            lock (Gate)
            {
                if (IsValueLike(value))
                    return Add(new Entry { Target = value, Transient = true });
                if (stable.TryGetValue(value, out var h) && entries.ContainsKey(h))
                    return h;
                h = Add(new Entry { Target = value });
                stable[value] = h;
                return h;
            }
        }

        /// <summary>The Java-side object behind a handle (a managed-born peer is its own target); null for IntPtr.Zero
        /// or a freed handle.</summary>
        public static object GetTarget(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            lock (Gate)
                return entries.TryGetValue(handle, out var e) ? (e.Target ?? e.Peer) : null;
        }

        /// <summary>The managed peer bound to a handle, if one was made.</summary>
        public static IJavaPeerable GetPeer(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            lock (Gate)
                return entries.TryGetValue(handle, out var e) ? e.Peer : null;
        }

        public static bool IsValid(IntPtr handle)
        {
            lock (Gate) return handle != IntPtr.Zero && entries.ContainsKey(handle);
        }

        /// <summary>Frees a fresh (local) handle; a stable handle or a peer's handle stays.</summary>
        public static void DeleteLocalRef(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return;
            lock (Gate)
                if (entries.TryGetValue(handle, out var e) && e.Transient && e.Peer == null)
                    entries.Remove(handle);
        }

        internal static IntPtr ClassHandleOf(string jniName) => ClassHandle(jniName);

        internal static IntPtr ClassHandle(string jniName)
        {
            lock (Gate)
            {
                if (classes.TryGetValue(jniName, out var h)) return h;
                h = Add(new Entry { Target = new JavaClassRef(jniName) });
                classes[jniName] = h;
                return h;
            }
        }

        /// <summary>A handle for a managed peer that is its own Java object.</summary>
        internal static IntPtr NewSelf(IJavaPeerable peer)
        {
            lock (Gate) return Add(new Entry { Target = peer, Peer = peer });
        }

        /// <summary>A handle made before its managed peer exists (JNIEnv.StartCreateInstance of a class with no stand-in:
        /// the peer under construction becomes the Java object when it binds the handle).</summary>
        internal static IntPtr NewPending()
        {
            lock (Gate) return Add(new Entry());
        }

        internal static void Bind(IntPtr handle, IJavaPeerable peer)
        {
            if (handle == IntPtr.Zero) return;
            lock (Gate)
            {
                if (!entries.TryGetValue(handle, out var e))
                    entries[handle] = e = new Entry();
                e.Peer = peer;
                if (e.Target == null) e.Target = peer;
                e.Transient = false;
            }
        }

        internal static void Unbind(IntPtr handle, IJavaPeerable peer)
        {
            if (handle == IntPtr.Zero) return;
            lock (Gate)
            {
                if (!entries.TryGetValue(handle, out var e) || !ReferenceEquals(e.Peer, peer)) return;
                if (ReferenceEquals(e.Target, peer))
                    entries.Remove(handle);
                else
                    e.Peer = null;
            }
        }

        /// <summary>The JNI class name of the object behind a handle: a JavaClassRef gives "java/lang/Class", an
        /// IJavaStandIn its JavaClassName, a peer its [Register] name, a string "java/lang/String".</summary>
        public static string JavaClassOf(object target)
        {
            switch (target)
            {
                case null: return null;
                case JavaClassRef _: return "java/lang/Class";
                case IJavaStandIn s: return s.JavaClassName;
                case string _: return "java/lang/String";
            }
            return RegisteredName(target.GetType()) ?? "java/lang/Object";
        }

        /// <summary>The JNI class of the object behind a handle; for a Java-side object that does not say, its peer's class.</summary>
        public static string JavaClassOfHandle(IntPtr handle)
        {
            object target = null; IJavaPeerable peer = null;
            lock (Gate)
                if (handle != IntPtr.Zero && entries.TryGetValue(handle, out var e)) { target = e.Target; peer = e.Peer; }
            var c = JavaClassOf(target ?? peer);
            if ((c == null || c == "java/lang/Object") && peer != null && !ReferenceEquals(peer, target))
                c = JavaClassOf(peer);
            return c;
        }

        /// <summary>The [Register] JNI name of a type or its nearest registered base type.</summary>
        internal static string RegisteredName(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var r = t.GetCustomAttribute<RegisterAttribute>(false);
                if (r != null) return r.Name;
            }
            return null;
        }

        /// <summary>Whether the object behind a handle is an instance of the Java class jniClass.</summary>
        internal static bool IsInstanceOf(IntPtr handle, string jniClass)
        {
            object target = null; IJavaPeerable peer = null;
            lock (Gate)
                if (handle != IntPtr.Zero && entries.TryGetValue(handle, out var e)) { target = e.Target; peer = e.Peer; }
            if (target == null && peer == null) return false;
            if (jniClass == "java/lang/Object") return true;
            for (var c = JavaClassOfHandle(handle); c != null; c = JavaStandIns.SuperclassOf(c))
                if (c == jniClass) return true;
            if (target is IJavaStandIn s && s.IsInstanceOf(jniClass)) return true;
            foreach (var o in new object[] { target, peer })
            {
                if (o == null) continue;
                var t = o.GetType();
                for (var b = t; b != null; b = b.BaseType)
                    if (b.GetCustomAttribute<RegisterAttribute>(false)?.Name == jniClass) return true;
                foreach (var i in t.GetInterfaces())
                    if (i.GetCustomAttribute<RegisterAttribute>(false)?.Name == jniClass) return true;
            }
            return false;
        }
    }

    /// <summary>Optionally implemented by a C# stand-in of a Java class (the object behind a handle) to say which Java
    /// class it is; the stand-in registry then finds its members for virtual calls, and IsInstanceOf answers.</summary>
    public interface IJavaStandIn
    {
        /// <summary>JNI name, e.g. "com/twilio/voice/CallInvite".</summary>
        string JavaClassName { get; }
        /// <summary>True when this object is also an instance of jniClass (a superclass or an interface).</summary>
        bool IsInstanceOf(string jniClass);
    }
}
