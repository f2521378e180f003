// Stand-in for the JVM's method dispatch: the registry that the binding's member calls ("name.(signature)" strings passed
// through JniPeerMembers, and JNIEnv.GetMethodID/Call*Method) are routed to. A C# stand-in of a Java class registers one
// handler per member under the class's JNI name; a call with no handler throws NotSupportedException naming the member.
//
//   JavaStandIns.Register("com/twilio/voice/Voice",
//       "connect.(Landroid/content/Context;Lcom/twilio/voice/ConnectOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;",
//       call => new FakeCall(call.Get<ConnectOptions>(1), call.Get<Call.IListener>(2)));
//
// Member keys: a method is "name.(args)ret" exactly as the binding's __id strings; a constructor is "<init>.(args)V" and its
// handler returns the new Java-side object; a field is "NAME.Ltype;" (also as the binding writes it), and a field handler
// serves both get (Kind FieldGet/StaticFieldGet, no argument) and set (Kind FieldSet/StaticFieldSet, argument 0 = value).
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    public enum JavaCallKind
    {
        Constructor,
        InstanceMethod,
        StaticMethod,
        FieldGet,
        FieldSet,
        StaticFieldGet,
        StaticFieldSet,
    }

    /// <summary>Handles one Java member. Returns the result: a bool/int/long/... for primitive returns, any object for an
    /// object return (a string, a managed peer, a C# stand-in object, a collection), null for void.</summary>
    public delegate object JavaMemberHandler(JavaCall call);

    /// <summary>One routed call: which member, on what, with which arguments.</summary>
    public sealed class JavaCall
    {
        readonly JniArgumentValue[] args;

        internal JavaCall(JavaCallKind kind, string className, string member, IJavaPeerable self, object target, JniArgumentValue[] args)
        {
            Kind = kind;
            ClassName = className;
            Member = member;
            Self = self;
            This = target;
            this.args = args ?? Array.Empty<JniArgumentValue>();
            int dot = member.IndexOf('.');
            Name = dot < 0 ? member : member.Substring(0, dot);
            Signature = dot < 0 ? "" : member.Substring(dot + 1);
        }

        public JavaCallKind Kind { get; }
        /// <summary>The JNI class the call was made through, e.g. "com/twilio/voice/Call".</summary>
        public string ClassName { get; }
        /// <summary>The member key, e.g. "mute.(Z)V".</summary>
        public string Member { get; }
        /// <summary>"mute".</summary>
        public string Name { get; }
        /// <summary>"(Z)V"; for a field its type, e.g. "Lcom/twilio/voice/Voice$RegistrationChannel;".</summary>
        public string Signature { get; }
        /// <summary>The managed peer the instance call was made on (null for static members and constructors).</summary>
        public IJavaPeerable Self { get; }
        /// <summary>The Java-side object behind Self: the C# stand-in object, or Self itself when the peer was made in C#.</summary>
        public object This { get; }

        public int ArgumentCount => args.Length;

        /// <summary>Argument i as C#: bool/sbyte/char/short/int/long/float/double, or the object behind a reference
        /// (a string, a managed peer, a C# stand-in object, a collection or array), or null.</summary>
        public object this[int index] => args[index].Decode();

        public bool GetBoolean(int index) => Convert.ToBoolean(this[index]);
        public int GetInt32(int index) => Convert.ToInt32(this[index]);
        public long GetInt64(int index) => Convert.ToInt64(this[index]);
        public string GetString(int index) => this[index]?.ToString();
        /// <summary>The raw handle of a reference argument.</summary>
        public IntPtr GetHandle(int index) => args[index].Kind == JniValueKind.Reference ? (IntPtr)args[index].Bits : IntPtr.Zero;

        /// <summary>Argument i as T: the object itself when it is a T, else (for a Java peer type T) its managed peer of type T.</summary>
        public T Get<T>(int index) => JavaStandIns.Convert<T>(this[index], GetHandle(index));

        public override string ToString() => Kind + " " + ClassName + "." + Member;
    }

    public static class JavaStandIns
    {
        static readonly object Gate = new object();
        static readonly Dictionary<(string, string), JavaMemberHandler> handlers = new Dictionary<(string, string), JavaMemberHandler>();
        static readonly Dictionary<string, string> superclasses = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>Registers (or replaces) the handler of one member of a Java class.</summary>
        public static void Register(string jniClass, string member, JavaMemberHandler handler)
        {
            if (string.IsNullOrEmpty(jniClass)) throw new ArgumentNullException(nameof(jniClass));
            if (string.IsNullOrEmpty(member)) throw new ArgumentNullException(nameof(member));
            lock (Gate) handlers[(jniClass, member)] = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public static bool Unregister(string jniClass, string member)
        {
            lock (Gate) return handlers.Remove((jniClass, member));
        }

        public static bool IsRegistered(string jniClass, string member)
        {
            lock (Gate) return handlers.ContainsKey((jniClass, member));
        }

        /// <summary>Declares that jniClass extends superClass: a member not registered on a class is looked up on its
        /// superclasses (e.g. CallException's getErrorCode registered once on VoiceException).</summary>
        public static void RegisterSuperclass(string jniClass, string superClass)
        {
            lock (Gate) superclasses[jniClass] = superClass;
        }

        public static string SuperclassOf(string jniClass)
        {
            if (jniClass == null) return null;
            lock (Gate) return superclasses.TryGetValue(jniClass, out var s) ? s : null;
        }

        /// <summary>Removes every handler and superclass declaration.</summary>
        public static void Clear()
        {
            lock (Gate) { handlers.Clear(); superclasses.Clear(); }
        }

        /// <summary>The managed peer of type T for a Java-side object (made once, then the same peer every time).</summary>
        public static T Peer<T>(object javaObject) where T : class, IJavaObject
        {
            if (javaObject == null) return null;
            if (javaObject is T t) return t;
            return Java.Lang.Object.GetObject<T>(JniHandles.NewLocalRef(javaObject), JniHandleOwnership.DoNotTransfer);
        }

        /// <summary>The Java-side object behind a managed peer (the peer itself when it was made in C#).</summary>
        public static object JavaObjectOf(IJavaObject peer) => peer == null ? null : JniHandles.GetTarget(peer.Handle);

        internal static T Convert<T>(object value, IntPtr handle)
        {
            if (value == null) return default;
            if (value is T t) return t;
            var type = typeof(T);
            if (typeof(IJavaObject).IsAssignableFrom(type))
            {
                if (handle == IntPtr.Zero) handle = JniHandles.NewLocalRef(value);
                return (T)(object)Java.Lang.Object.GetObjectOfType(handle, JniHandleOwnership.DoNotTransfer, type);
            }
            if (type == typeof(string)) return (T)(object)value.ToString();
            return (T)System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
        }

        static JavaMemberHandler Find(string className, string member, object target, IJavaPeerable self, out string foundOn)
        {
            var tried = new List<string>();
            void Add(string c) { for (; c != null; c = SuperclassOf(c)) if (!tried.Contains(c)) tried.Add(c); }
            // A virtual call goes to the object's own class first (as Java dispatch does), then the declaring class.
            if (self != null)
            {
                var own = target is IJavaStandIn s ? s.JavaClassName : null;
                if (own == null && self is IJavaObject jo) own = JniHandles.JavaClassOfHandle(jo.Handle);
                if (own != null && own != "java/lang/Object") Add(own);
            }
            Add(className);
            lock (Gate)
                foreach (var c in tried)
                    if (handlers.TryGetValue((c, member), out var h)) { foundOn = c; return h; }
            foundOn = null;
            return null;
        }

        internal static unsafe object Invoke(JavaCallKind kind, string className, string member, IJavaPeerable self, JniArgumentValue* parameters, int count)
        {
            var args = new JniArgumentValue[count];
            for (int i = 0; i < count; i++) args[i] = parameters[i];
            return Invoke(kind, className, member, self, args);
        }

        internal static object Invoke(JavaCallKind kind, string className, string member, IJavaPeerable self, JniArgumentValue[] args)
        {
            object target = null;
            if (self is IJavaObject jo && jo.Handle != IntPtr.Zero)
                target = JniHandles.GetTarget(jo.Handle);
            var handler = Find(className, member, target, self, out _);
            if (handler == null)
                throw new NotSupportedException("No C# stand-in for the Java member " + className.Replace('/', '.') + "." + member
                    + " (" + kind + "): register one with Java.Interop.JavaStandIns.Register(\"" + className + "\", \"" + member + "\", handler).");
            return handler(new JavaCall(kind, className, member, self, target ?? self, args));
        }

        /// <summary>Number of arguments in a JNI method signature "(...)R".</summary>
        internal static int CountParameters(string signature)
        {
            if (string.IsNullOrEmpty(signature) || signature[0] != '(') return 0;
            int n = 0;
            for (int i = 1; i < signature.Length && signature[i] != ')'; i++)
            {
                while (signature[i] == '[') i++;
                if (signature[i] == 'L') i = signature.IndexOf(';', i);
                n++;
            }
            return n;
        }

        internal static int CountParametersOfMember(string member)
        {
            int dot = member.IndexOf('.');
            return dot < 0 ? 0 : CountParameters(member.Substring(dot + 1));
        }
    }
}
