// Stand-in for Android.Runtime's binding support types (Mono.Android): IJavaObject, JniHandleOwnership, RegisterAttribute,
// JValue, XAPeerMembers, JNINativeWrapper. See Java.Interop/JniHandles.cs for what a handle is here.
using System;
using Java.Interop;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface
        | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    /// <summary>One argument of a JNIEnv.Call*Method call (same tagged layout as JniArgumentValue).</summary>
    public struct JValue
    {
        internal readonly JniArgumentValue Value;
        public JValue(bool value) { Value = new JniArgumentValue(value); }
        public JValue(int value) { Value = new JniArgumentValue(value); }
        public JValue(long value) { Value = new JniArgumentValue(value); }
        public JValue(float value) { Value = new JniArgumentValue(value); }
        public JValue(double value) { Value = new JniArgumentValue(value); }
        public JValue(IntPtr value) { Value = new JniArgumentValue(value); }
        public JValue(IJavaObject value) { Value = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle); }
        public static JValue Zero => new JValue(IntPtr.Zero);
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface) : base(jniPeerTypeName, managedPeerType, isInterface) { }
    }

    /// <summary>Java never calls back into marshal methods here (the stand-ins call managed code directly), so the
    /// delegate is returned as it is.</summary>
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg ?? throw new ArgumentNullException(nameof(dlg));
    }
}
