// Stand-in for Java.Lang.Object and Java.Lang.Throwable (Mono.Android): managed peers of Java objects. With no JVM, a peer
// made in C# (new TwilioListener(), new Intent(...)) is its own Java object and gets a handle when one is first asked for;
// a peer made for a Java-side object (GetObject<T>, the (IntPtr, JniHandleOwnership) constructors) is bound to that
// object's handle. Nothing here needs a JVM to construct.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop
{
    /// <summary>The handle bookkeeping shared by Java.Lang.Object and Java.Lang.Throwable.</summary>
    internal struct PeerState
    {
        IntPtr handle;
        bool lazySelf;
        bool disposed;

        internal void InitSelf() { lazySelf = true; }

        internal IntPtr Handle(IJavaPeerable owner)
        {
            if (handle == IntPtr.Zero && lazySelf && !disposed)
            {
                handle = JniHandles.NewSelf(owner);
                lazySelf = false;
            }
            return handle;
        }

        internal IntPtr RawHandle => handle;

        internal void Set(IJavaPeerable owner, IntPtr value)
        {
            if (handle != IntPtr.Zero && handle != value) JniHandles.Unbind(handle, owner);
            handle = value;
            lazySelf = false;
            JniHandles.Bind(value, owner);
        }

        internal bool Dispose(IJavaPeerable owner)
        {
            if (disposed) return false;
            disposed = true;
            if (handle != IntPtr.Zero) JniHandles.Unbind(handle, owner);
            handle = IntPtr.Zero;
            return true;
        }

        /// <summary>Makes (or finds) the peer of type type for a handle.</summary>
        internal static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero) return null;
            var peer = JniHandles.GetPeer(handle);
            if (peer != null && type.IsInstanceOfType(peer)) return peer;
            var target = JniHandles.GetTarget(handle);
            if (target != null && type.IsInstanceOfType(target)) return target;
            if (target == null && peer == null)
                throw new ArgumentException("0x" + handle.ToString("x") + " is not a live Java object reference", nameof(handle));
            var concrete = ConcreteType(type, target);
            var ctor = concrete.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (ctor == null)
                throw new NotSupportedException("Cannot make a managed peer of type " + concrete.FullName
                    + ": it has no (IntPtr, JniHandleOwnership) constructor.");
            return ctor.Invoke(new object[] { handle, transfer });
        }

        static Type ConcreteType(Type type, object target)
        {
            // A Java-side object that names its class may map to a more derived binding type.
            var own = JniHandles.JavaClassOf(target);
            if (own != null)
            {
                var mapped = TypeManager.LookupType(own);
                if (mapped != null && type.IsAssignableFrom(mapped) && !mapped.IsAbstract && !mapped.IsInterface)
                    return mapped;
            }
            if (!type.IsInterface && !type.IsAbstract) return type;
            string invoker = null;
            var reg = type.GetCustomAttribute<RegisterAttribute>(false);
            if (reg?.Connector != null && reg.Connector.Length > 0 && type.IsInterface)
                invoker = reg.Connector.Split(',')[0].Trim().Replace('/', '+');
            var found = (invoker != null ? type.Assembly.GetType(invoker) : null) ?? type.Assembly.GetType(type.FullName + "Invoker");
            if (found == null)
                throw new NotSupportedException("Cannot make a managed peer of " + (type.IsInterface ? "interface " : "abstract class ")
                    + type.FullName + ": no " + type.FullName + "Invoker type.");
            return found;
        }
    }
}

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public partial class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        PeerState peer;

        public Object() { peer.InitSelf(); }

        /// <summary>
        /// The transfer argument is ignored in this stub; in Mono.Android the ownership value
        /// decides whether the incoming JNI reference is deleted, kept or turned into a global
        /// reference. Here the handle is simply bound to this peer in the handle table.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero) peer.Set(this, handle);
        }

        /// <summary>The JNI reference of this object (made on first use for an object created in C#).</summary>
        public IntPtr Handle => peer.Handle(this);

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => typeof(Object);

        /// <summary>
        /// Transfer is ignored here, unlike Mono.Android, where SetHandle acts on the
        /// JniHandleOwnership value (for example, releasing a transferred local reference). In this
        /// stub it only rebinds the peer to the new handle, unbinding any earlier one.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => peer.Set(this, value);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) => peer.Dispose(this);

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            (T)PeerState.GetObject(handle, transfer, typeof(T));

        /// <summary>
        /// The jnienv argument is ignored, as is transfer. The lookup goes only through the handle
        /// table, so a peer or target already bound to the handle is returned as it is.
        /// </summary>
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            (T)PeerState.GetObject(handle, transfer, typeof(T));

        public static Object GetObject(IntPtr handle, JniHandleOwnership transfer) =>
            (Object)PeerState.GetObject(handle, transfer, typeof(Object));

        internal static object GetObjectOfType(IntPtr handle, JniHandleOwnership transfer, Type type) =>
            PeerState.GetObject(handle, transfer, type);

        /// <summary>Java's toString(): the Java-side object's text for a peer of one, else class@hash.</summary>
        public override string ToString()
        {
            var raw = peer.RawHandle;
            if (raw != IntPtr.Zero)
            {
                var target = JniHandles.GetTarget(raw);
                if (target != null && !ReferenceEquals(target, this)) return target.ToString();
            }
            return (JniHandles.RegisteredName(GetType()) ?? GetType().FullName).Replace('/', '.') + "@" + GetHashCode().ToString("x");
        }

        /// <summary>Java's equals(): two peers of the same Java object are equal.</summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (!(obj is IJavaObject other)) return false;
            var a = peer.RawHandle;
            return a != IntPtr.Zero && a == other.Handle;
        }

        /// <summary>
        /// Unlike Mono.Android, where GetHashCode calls the Java object's hashCode(), this stub
        /// uses the managed object's own hash. Two peers that Equals calls equal, because they
        /// share a handle, can therefore give different hash codes.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        public static implicit operator Object(string value) => value == null ? null : new Lang.String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Lang.Boolean(value);
        public static implicit operator Object(double value) => new Lang.Double(value);
        public static implicit operator Object(byte[] value) => value == null ? null : new JavaArrayObject(value);

        public static explicit operator string(Object value) => value?.ToString();
    }

    /// <summary>A boxed Java value made by Java.Lang.Object's implicit conversions; Value is the C# value.</summary>
    public abstract class BoxedJavaValue : Object
    {
        protected BoxedJavaValue(object value) { Value = value; }
        public object Value { get; }
        public override string ToString() => Value is byte[] b ? "[B@" + b.GetHashCode().ToString("x") : Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is BoxedJavaValue o && Equals(Value, o.Value) || ReferenceEquals(this, obj);
        public override int GetHashCode() => Value?.GetHashCode() ?? 0;
    }

    [Register("java/lang/String", DoNotGenerateAcw = true)]
    public sealed class String : BoxedJavaValue, ICharSequence
    {
        public String(string value) : base(value ?? "") { }
        public int Length() => ((string)Value).Length;
        public char CharAt(int index) => ((string)Value)[index];
    }

    [Register("java/lang/Integer", DoNotGenerateAcw = true)]
    public sealed class Integer : BoxedJavaValue
    {
        public Integer(int value) : base(value) { }
        public int IntValue() => (int)Value;
    }

    [Register("java/lang/Long", DoNotGenerateAcw = true)]
    public sealed class Long : BoxedJavaValue
    {
        public Long(long value) : base(value) { }
        public long LongValue() => (long)Value;
    }

    [Register("java/lang/Boolean", DoNotGenerateAcw = true)]
    public sealed class Boolean : BoxedJavaValue
    {
        public Boolean(bool value) : base(value) { }
        public bool BooleanValue() => (bool)Value;
    }

    [Register("java/lang/Double", DoNotGenerateAcw = true)]
    public sealed class Double : BoxedJavaValue
    {
        public Double(double value) : base(value) { }
        public double DoubleValue() => (double)Value;
    }

    /// <summary>A byte[] as a Java object (what Java.Lang.Object's conversion from byte[] makes).</summary>
    public sealed class JavaArrayObject : BoxedJavaValue
    {
        public JavaArrayObject(byte[] value) : base(value) { }
    }

    [Register("java/lang/Throwable", DoNotGenerateAcw = true)]
    public partial class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));
        PeerState peer;

        public Throwable() { peer.InitSelf(); }
        public Throwable(string message) : base(message) { peer.InitSelf(); }
        public Throwable(string message, Throwable cause) : base(message, cause) { peer.InitSelf(); }

        public Throwable(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero) peer.Set(this, handle);
        }

        public IntPtr Handle => peer.Handle(this);
        public JniObjectReference PeerReference => new JniObjectReference(Handle);
        public virtual JniPeerMembers JniPeerMembers => _members;
        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
        protected virtual Type ThresholdType => typeof(Throwable);
        /// <summary>
        /// As in Object, transfer is ignored; only the handle table binding changes.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => peer.Set(this, value);

        /// <summary>Java's getMessage(): for a peer of a Java-side exception, that exception's message (a System.Exception
        /// target, or the stand-in's registered "getMessage.()Ljava/lang/String;"), else the message given here.</summary>
        public override string Message
        {
            get
            {
                var raw = peer.RawHandle;
                var target = raw == IntPtr.Zero ? null : JniHandles.GetTarget(raw);
                if (target is System.Exception e && !ReferenceEquals(e, this)) return e.Message;
                if (target != null && !ReferenceEquals(target, this))
                {
                    const string id = "getMessage.()Ljava/lang/String;";
                    var cls = JniHandles.JavaClassOfHandle(raw);
                    for (var c = cls; c != null; c = JavaStandIns.SuperclassOf(c))
                        if (JavaStandIns.IsRegistered(c, id))
                            return JavaStandIns.Invoke(JavaCallKind.InstanceMethod, c, id, this, Array.Empty<JniArgumentValue>())?.ToString();
                    if (JavaStandIns.IsRegistered(JniPeerMembers.JniPeerTypeName, id))
                        return JavaStandIns.Invoke(JavaCallKind.InstanceMethod, JniPeerMembers.JniPeerTypeName, id, this, Array.Empty<JniArgumentValue>())?.ToString();
                }
                return base.Message;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) => peer.Dispose(this);
    }

    [Register("java/lang/Exception", DoNotGenerateAcw = true)]
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/RuntimeException", DoNotGenerateAcw = true)]
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>The constant's name: the Java-side object's text.</summary>
        public string Name() => ToString();
    }

    [Register("java/lang/Class", DoNotGenerateAcw = true)]
    public sealed class Class : Object
    {
        readonly string jniName;
        public Class(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            jniName = (JniHandles.GetTarget(handle) as JavaClassRef)?.Name ?? "java/lang/Object";
        }
        Class(string jniName) : base(JniHandles.ClassHandleOf(jniName), JniHandleOwnership.DoNotTransfer) { this.jniName = jniName; }

        public static Class FromType(Type type) => new Class(type.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? type.FullName.Replace('.', '/'));
        public string Name => jniName.Replace('/', '.');
        public string CanonicalName => Name.Replace('$', '.');
        public string SimpleName => Name.Substring(Name.LastIndexOfAny(new[] { '.', '$' }) + 1);
        public override string ToString() => "class " + Name;
    }

    public interface ICharSequence : IJavaObject
    {
        int Length();
        char CharAt(int index);
    }

    [Register("java/lang/Runnable", "", "Java.Lang.IRunnableInvoker")]
    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>Ends the process, as Java's System.exit does.</summary>
        public static void Exit(int status) => System.Environment.Exit(status);
    }
}

namespace Java.Lang.Annotation
{
    public interface IAnnotation : IJavaObject
    {
        Java.Lang.Class AnnotationType();
    }
}

namespace Java.Nio
{
    [Register("java/nio/ByteBuffer", DoNotGenerateAcw = true)]
    public class ByteBuffer : Java.Lang.Object
    {
        protected ByteBuffer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
