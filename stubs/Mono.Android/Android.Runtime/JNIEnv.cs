// Stand-in for Android.Runtime.JNIEnv (Mono.Android): the JNI functions that generated binding code and 004's
// DialpadEntryRenderer call. Strings and arrays travel as handles in JniHandles; method and field IDs are handles that
// remember class, name and signature, and Call*/Get*/Set* on them go to the JavaStandIns registry.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    public static unsafe class JNIEnv
    {
        sealed class MemberId
        {
            public string Class, Name, Signature;
            public bool IsStatic, IsField;
            public string Key => Name + "." + Signature;
        }

        static readonly object Gate = new object();
        static readonly Dictionary<IntPtr, MemberId> ids = new Dictionary<IntPtr, MemberId>();
        static readonly Dictionary<(string, string, string, bool, bool), IntPtr> idsByKey = new Dictionary<(string, string, string, bool, bool), IntPtr>();
        static long nextId = 0x7000_0000;

        // ---- references and strings

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JniHandles.NewLocalRef(text);

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            if (value == IntPtr.Zero) return null;
            var target = JniHandles.GetTarget(value);
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) JniHandles.DeleteLocalRef(value);
            return target?.ToString();
        }

        public static void DeleteLocalRef(IntPtr jobject) => JniHandles.DeleteLocalRef(jobject);
        /// <summary>
        /// NewGlobalRef and NewLocalRef return the handle they are given and DeleteGlobalRef does
        /// nothing, unlike Mono.Android, where each makes or frees a reference of its own; so
        /// deleting a local ref made by NewLocalRef here releases the very handle that was passed
        /// to it.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static IntPtr NewLocalRef(IntPtr jobject) => jobject;

        /// <summary>
        /// Returns the object's own Handle, where Mono.Android returns a new local reference to it;
        /// a DeleteLocalRef of the result therefore acts on that Handle itself.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
        public static IntPtr ToJniHandle(IJavaObject value) => ToLocalJniHandle(value);

        // ---- classes

        static string NameOf(IntPtr jclass) => (JniHandles.GetTarget(jclass) as JavaClassRef)?.Name
            ?? throw new ArgumentException("0x" + jclass.ToString("x") + " is not a class reference", nameof(jclass));

        public static IntPtr FindClass(string classname) => JniHandles.ClassHandle(classname.Replace('.', '/'));

        public static IntPtr FindClass(Type type) =>
            JniHandles.ClassHandle(JniHandles.RegisteredName(type) ?? type.FullName.Replace('.', '/'));

        public static IntPtr GetObjectClass(IntPtr jobject) =>
            JniHandles.ClassHandle(JniHandles.JavaClassOfHandle(jobject) ?? "java/lang/Object");

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => JniHandles.IsInstanceOf(obj, NameOf(clazz));

        public static string GetClassNameFromInstance(IntPtr jobject) =>
            (JniHandles.JavaClassOfHandle(jobject) ?? "java/lang/Object").Replace('/', '.');

        // ---- method and field IDs

        static IntPtr Id(IntPtr jclass, string name, string sig, bool isStatic, bool isField)
        {
            var cls = NameOf(jclass);
            lock (Gate)
            {
                var key = (cls, name, sig, isStatic, isField);
                if (idsByKey.TryGetValue(key, out var id)) return id;
                id = (IntPtr)(nextId += 8);
                ids[id] = new MemberId { Class = cls, Name = name, Signature = sig, IsStatic = isStatic, IsField = isField };
                idsByKey[key] = id;
                return id;
            }
        }

        static MemberId Lookup(IntPtr id)
        {
            lock (Gate)
                return ids.TryGetValue(id, out var m) ? m : throw new ArgumentException("0x" + id.ToString("x") + " is not a method or field ID");
        }

        /// <summary>
        /// Any name and signature get an ID here, with no check that the class has such a member;
        /// Mono.Android's GetMethodID and GetFieldID throw Java.Lang.NoSuchMethodError or
        /// NoSuchFieldError for one it lacks.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => Id(kls, name, signature, false, false);
        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string signature) => Id(jclass, name, signature, true, false);
        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => Id(jclass, name, sig, false, true);
        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig) => Id(jclass, name, sig, true, true);

        // ---- calls

        static IJavaPeerable PeerOf(IntPtr jobject)
        {
            var peer = JniHandles.GetPeer(jobject);
            if (peer != null) return peer;
            return Java.Lang.Object.GetObject<Java.Lang.Object>(jobject, JniHandleOwnership.DoNotTransfer);
        }

        static object Call(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            var m = Lookup(jmethod);
            int n = parms == null ? 0 : JavaStandIns.CountParameters(m.Signature);
            var args = new JniArgumentValue[n];
            for (int i = 0; i < n; i++) args[i] = parms[i].Value;
            return JavaStandIns.Invoke(JavaCallKind.InstanceMethod, m.Class, m.Key, PeerOf(jobject), args);
        }

        static object Call(IntPtr jobject, IntPtr jmethod, JValue[] parms)
        {
            fixed (JValue* p = parms) return Call(jobject, jmethod, parms == null || parms.Length == 0 ? null : p);
        }

        /// <summary>
        /// The jclass argument is not read, here and in the static field getters: the class is the
        /// one the ID was made with.
        /// </summary>
        static object CallStatic(IntPtr jclass, IntPtr jmethod, JValue[] parms)
        {
            var m = Lookup(jmethod);
            var args = new JniArgumentValue[parms?.Length ?? 0];
            for (int i = 0; i < args.Length; i++) args[i] = parms[i].Value;
            return JavaStandIns.Invoke(JavaCallKind.StaticMethod, m.Class, m.Key, null, args);
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => Call(jobject, jmethod, (JValue*)null);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Call(jobject, jmethod, parms);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => Call(jobject, jmethod, parms);

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => Convert.ToBoolean(Call(jobject, jmethod, (JValue*)null));
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Convert.ToBoolean(Call(jobject, jmethod, parms));
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => Convert.ToBoolean(Call(jobject, jmethod, parms));

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => Convert.ToInt32(Call(jobject, jmethod, (JValue*)null));
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Convert.ToInt32(Call(jobject, jmethod, parms));
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => Convert.ToInt32(Call(jobject, jmethod, parms));

        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod) => Convert.ToInt64(Call(jobject, jmethod, (JValue*)null));
        public static long CallLongMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Convert.ToInt64(Call(jobject, jmethod, parms));

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => JniHandles.NewLocalRef(Call(jobject, jmethod, (JValue*)null));
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JniHandles.NewLocalRef(Call(jobject, jmethod, parms));
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => JniHandles.NewLocalRef(Call(jobject, jmethod, parms));

        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) => CallStatic(jclass, jmethod, parms);
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) => JniHandles.NewLocalRef(CallStatic(jclass, jmethod, null));
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) => JniHandles.NewLocalRef(CallStatic(jclass, jmethod, parms));

        // ---- fields

        static object GetField(IntPtr jobject, IntPtr jfieldID)
        {
            var m = Lookup(jfieldID);
            return m.IsStatic
                ? JavaStandIns.Invoke(JavaCallKind.StaticFieldGet, m.Class, m.Key, null, Array.Empty<JniArgumentValue>())
                : JavaStandIns.Invoke(JavaCallKind.FieldGet, m.Class, m.Key, PeerOf(jobject), Array.Empty<JniArgumentValue>());
        }

        static void SetField(IntPtr jobject, IntPtr jfieldID, JniArgumentValue value)
        {
            var m = Lookup(jfieldID);
            if (m.IsStatic)
                JavaStandIns.Invoke(JavaCallKind.StaticFieldSet, m.Class, m.Key, null, new[] { value });
            else
                JavaStandIns.Invoke(JavaCallKind.FieldSet, m.Class, m.Key, PeerOf(jobject), new[] { value });
        }

        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => JniHandles.NewLocalRef(GetField(IntPtr.Zero, jfieldID));
        public static int GetStaticIntField(IntPtr jclass, IntPtr jfieldID) => Convert.ToInt32(GetField(IntPtr.Zero, jfieldID));
        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => JniHandles.NewLocalRef(GetField(jobject, jfieldID));
        public static int GetIntField(IntPtr jobject, IntPtr jfieldID) => Convert.ToInt32(GetField(jobject, jfieldID));
        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val) => SetField(jobject, jfieldID, new JniArgumentValue(val));
        public static void SetField(IntPtr jobject, IntPtr jfieldID, bool val) => SetField(jobject, jfieldID, new JniArgumentValue(val));
        public static void SetField(IntPtr jobject, IntPtr jfieldID, long val) => SetField(jobject, jfieldID, new JniArgumentValue(val));
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val) => SetField(jobject, jfieldID, new JniArgumentValue(val));

        // ---- object creation (generated Implementor classes)

        /// <summary>Creates a Java object of jniClassName through its registered "&lt;init&gt;.signature" stand-in; for a class
        /// with none (the ACW class of a managed implementor), returns a handle that the managed peer being built adopts.</summary>
        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters)
        {
            var member = "<init>." + signature;
            if (!JavaStandIns.IsRegistered(jniClassName, member))
                return JniHandles.NewPending();
            var args = new JniArgumentValue[constructorParameters?.Length ?? 0];
            for (int i = 0; i < args.Length; i++) args[i] = constructorParameters[i].Value;
            return JniHandles.NewLocalRef(JavaStandIns.Invoke(JavaCallKind.Constructor, jniClassName, member, null, args));
        }

        public static IntPtr StartCreateInstance(Type type, string signature, params JValue[] constructorParameters) =>
            StartCreateInstance(JniHandles.RegisteredName(type) ?? type.FullName.Replace('.', '/'), signature, constructorParameters);

        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] constructorParameters) { }

        // ---- arrays

        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : JniHandles.NewLocalRef(array.Clone());

        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (dest == null) throw new ArgumentNullException(nameof(dest));
            if (JniHandles.GetTarget(src) is Array a)
                for (int i = 0; i < dest.Length && i < a.Length; i++) dest[i] = (T)a.GetValue(i);
        }

        public static void CopyArray<T>(T[] src, IntPtr dest)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            if (JniHandles.GetTarget(dest) is Array a)
                for (int i = 0; i < src.Length && i < a.Length; i++) a.SetValue(src[i], i);
        }

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            if (array_ptr == IntPtr.Zero) return null;
            var source = JniHandles.GetTarget(array_ptr) as System.Collections.IEnumerable;
            if ((transfer & JniHandleOwnership.TransferLocalRef) != 0) JniHandles.DeleteLocalRef(array_ptr);
            if (source == null) return null;
            var items = new List<object>();
            foreach (var o in source) items.Add(o);
            var result = Array.CreateInstance(element_type, items.Count);
            for (int i = 0; i < items.Count; i++)
                result.SetValue(JavaConvert.To(items[i], element_type), i);
            return result;
        }

        public static int GetArrayLength(IntPtr array_ptr) => (JniHandles.GetTarget(array_ptr) as Array)?.Length ?? 0;
    }

    /// <summary>Conversion of Java-side values into the managed type a binding asks for.</summary>
    internal static class JavaConvert
    {
        internal static object To(object value, Type type)
        {
            if (value == null) return null;
            if (type.IsInstanceOfType(value)) return value;
            if (typeof(IJavaObject).IsAssignableFrom(type))
                return Java.Lang.Object.GetObjectOfType(JniHandles.NewLocalRef(value), JniHandleOwnership.DoNotTransfer, type);
            if (type == typeof(string)) return value.ToString();
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
        }

        internal static T To<T>(object value) => value == null ? default : (T)To(value, typeof(T));
    }
}
