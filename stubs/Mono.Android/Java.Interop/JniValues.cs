// Stand-in for Java.Interop's value types used by generated binding code (JniObjectReference, JniArgumentValue,
// JniManagedPeerStates, IJavaPeerable, JniType, JavaTypeParametersAttribute, TypeManager). Here a reference is a handle
// into JniHandles, the stand-in's table of Java objects; an argument value carries a tag so that a C# stand-in of a Java
// class can read it back.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public enum JniObjectReferenceType
    {
        Invalid = 0,
        Local = 1,
        Global = 2,
        WeakGlobal = 3,
    }

    /// <summary>A reference to a Java object: a handle in the stand-in's handle table.</summary>
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle, JniObjectReferenceType type = JniObjectReferenceType.Local)
        {
            Handle = handle;
            Type = handle == IntPtr.Zero ? JniObjectReferenceType.Invalid : type;
        }

        public IntPtr Handle { get; }
        public JniObjectReferenceType Type { get; }
        public bool IsValid => Handle != IntPtr.Zero;
        public override string ToString() => "JniObjectReference(0x" + Handle.ToString("x") + ")";
    }

    internal enum JniValueKind : byte
    {
        None = 0, Boolean, Byte, Char, Int16, Int32, Int64, Single, Double, Reference,
    }

    /// <summary>One argument of a Java call. The layout is the stand-in's own: a 64-bit payload and its kind.</summary>
    public struct JniArgumentValue
    {
        internal readonly long Bits;
        internal readonly JniValueKind Kind;

        JniArgumentValue(long bits, JniValueKind kind) { Bits = bits; Kind = kind; }

        public JniArgumentValue(bool value) : this(value ? 1 : 0, JniValueKind.Boolean) { }
        public JniArgumentValue(sbyte value) : this(value, JniValueKind.Byte) { }
        public JniArgumentValue(char value) : this(value, JniValueKind.Char) { }
        public JniArgumentValue(short value) : this(value, JniValueKind.Int16) { }
        public JniArgumentValue(int value) : this(value, JniValueKind.Int32) { }
        public JniArgumentValue(long value) : this(value, JniValueKind.Int64) { }
        public JniArgumentValue(float value) : this(BitConverter.SingleToInt32Bits(value), JniValueKind.Single) { }
        public JniArgumentValue(double value) : this(BitConverter.DoubleToInt64Bits(value), JniValueKind.Double) { }
        public JniArgumentValue(IntPtr value) : this((long)value, JniValueKind.Reference) { }
        public JniArgumentValue(JniObjectReference value) : this((long)value.Handle, JniValueKind.Reference) { }

        internal static JniArgumentValue Of(object value)
        {
            switch (value)
            {
                case null: return new JniArgumentValue(IntPtr.Zero);
                case bool b: return new JniArgumentValue(b);
                case sbyte sb: return new JniArgumentValue(sb);
                case byte by: return new JniArgumentValue((sbyte)by);
                case char c: return new JniArgumentValue(c);
                case short s: return new JniArgumentValue(s);
                case int i: return new JniArgumentValue(i);
                case long l: return new JniArgumentValue(l);
                case float f: return new JniArgumentValue(f);
                case double d: return new JniArgumentValue(d);
                case IntPtr p: return new JniArgumentValue(p);
                case JniObjectReference r: return new JniArgumentValue(r);
                default: return new JniArgumentValue(JniHandles.NewLocalRef(value));
            }
        }

        /// <summary>The value as C#: bool, sbyte, char, short, int, long, float, double, or the object behind a reference.</summary>
        internal object Decode()
        {
            switch (Kind)
            {
                case JniValueKind.Boolean: return Bits != 0;
                case JniValueKind.Byte: return (sbyte)Bits;
                case JniValueKind.Char: return (char)Bits;
                case JniValueKind.Int16: return (short)Bits;
                case JniValueKind.Int32: return (int)Bits;
                case JniValueKind.Int64: return Bits;
                case JniValueKind.Single: return BitConverter.Int32BitsToSingle((int)Bits);
                case JniValueKind.Double: return BitConverter.Int64BitsToDouble(Bits);
                case JniValueKind.Reference: return JniHandles.GetTarget((IntPtr)Bits);
                default: return null;
            }
        }

        public override string ToString() => Kind + ":" + Bits;
    }

    public enum JniManagedPeerStates
    {
        None = 0,
        Activatable = 1,
        Replaceable = 2,
    }

    /// <summary>A managed peer of a Java object. (Kept to the two members the stand-in reads: TwilioListener
    /// re-implements the real interface's other members.)</summary>
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
        JniPeerMembers JniPeerMembers { get; }
    }

    /// <summary>A Java class: its JNI name and a reference to the class object.</summary>
    public sealed class JniType
    {
        public JniType(string classname)
        {
            Name = classname;
            PeerReference = new JniObjectReference(JniHandles.ClassHandle(classname), JniObjectReferenceType.Global);
        }

        public string Name { get; }
        public JniObjectReference PeerReference { get; }
        public override string ToString() => Name;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) { TypeParameters = typeParameters; }
        public string[] TypeParameters { get; }
    }

    /// <summary>The Java-name to managed-type maps that generated __TypeRegistrations classes hand in.</summary>
    public static class TypeManager
    {
        static readonly object Gate = new object();
        static readonly List<(string Package, Converter<string, Type> Lookup)> packages = new List<(string, Converter<string, Type>)>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            if (packages == null || lookups == null || packages.Length != lookups.Length)
                throw new ArgumentException("packages and lookups must be parallel arrays");
            lock (Gate)
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages.Add((packages[i], lookups[i]));
        }

        /// <summary>Finds "javaType:Managed.Type" in mappings; null when absent.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            if (mappings == null || javaType == null) return null;
            var prefix = javaType + ":";
            foreach (var m in mappings)
                if (m != null && m.StartsWith(prefix, StringComparison.Ordinal))
                    return m.Substring(prefix.Length);
            return null;
        }

        /// <summary>The managed type registered for a JNI class name, through the registered package lookups.</summary>
        internal static Type LookupType(string jniClass)
        {
            List<(string Package, Converter<string, Type> Lookup)> copy;
            lock (Gate) copy = new List<(string, Converter<string, Type>)>(packages);
            foreach (var (package, lookup) in copy)
                if (jniClass.StartsWith(package + "/", StringComparison.Ordinal))
                {
                    var t = lookup(jniClass);
                    if (t != null) return t;
                }
            return null;
        }
    }
}
