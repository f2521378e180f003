// Stand-in for Java.Interop.JniPeerMembers and its member groups (JniInstanceMethods, JniStaticMethods, JniInstanceFields,
// JniStaticFields), through which generated binding code calls Java: every call goes to the JavaStandIns registry under
// this peer type's JNI class name and the member's "name.(signature)" string.
using System;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        JniType type;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface = false)
        {
            JniPeerTypeName = jniPeerTypeName ?? throw new ArgumentNullException(nameof(jniPeerTypeName));
            ManagedPeerType = managedPeerType ?? throw new ArgumentNullException(nameof(managedPeerType));
            IsInterface = isInterface;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public bool IsInterface { get; }
        public JniType JniPeerType => type ??= new JniType(JniPeerTypeName);
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        object Call(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
        {
            if (self == null) throw new ArgumentNullException(nameof(self));
            return JavaStandIns.Invoke(JavaCallKind.InstanceMethod, members.JniPeerTypeName, encodedMember, self,
                parameters, parameters == null ? 0 : JavaStandIns.CountParametersOfMember(encodedMember));
        }

        /// <summary>Runs the registered "&lt;init&gt;.signature" handler and returns a reference to the new Java-side object.</summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            // Unlike Java.Interop, which looks up the constructor through declaringType, this stub
            // ignores declaringType and always asks for the constructor registered under this peer
            // type's own JNI class name, and the constructor runs here rather than in
            // FinishCreateInstance.
            var member = "<init>." + constructorSignature;
            var created = JavaStandIns.Invoke(JavaCallKind.Constructor, members.JniPeerTypeName, member, null,
                parameters, parameters == null ? 0 : JavaStandIns.CountParameters(constructorSignature));
            if (created == null)
                throw new InvalidOperationException("The stand-in constructor " + members.JniPeerTypeName + "." + member + " returned null.");
            return new JniObjectReference(JniHandles.NewLocalRef(created));
        }

        /// <summary>The Java constructor already ran in StartCreateInstance; nothing is left to do.</summary>
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToBoolean(Call(encodedMember, self, parameters));
        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToInt32(Call(encodedMember, self, parameters));
        public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToInt64(Call(encodedMember, self, parameters));
        public float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToSingle(Call(encodedMember, self, parameters));
        public double InvokeVirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToDouble(Call(encodedMember, self, parameters));
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
            new JniObjectReference(JniHandles.NewLocalRef(Call(encodedMember, self, parameters)));

        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToBoolean(Call(encodedMember, self, parameters));
        public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToInt32(Call(encodedMember, self, parameters));
        public long InvokeAbstractInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Convert.ToInt64(Call(encodedMember, self, parameters));
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
            new JniObjectReference(JniHandles.NewLocalRef(Call(encodedMember, self, parameters)));

        public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) =>
            new JniObjectReference(JniHandles.NewLocalRef(Call(encodedMember, self, parameters)));
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;
        internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

        object Call(string encodedMember, JniArgumentValue* parameters) =>
            JavaStandIns.Invoke(JavaCallKind.StaticMethod, members.JniPeerTypeName, encodedMember, null,
                parameters, parameters == null ? 0 : JavaStandIns.CountParametersOfMember(encodedMember));

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => Convert.ToBoolean(Call(encodedMember, parameters));
        public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => Convert.ToInt32(Call(encodedMember, parameters));
        public long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) => Convert.ToInt64(Call(encodedMember, parameters));
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) =>
            new JniObjectReference(JniHandles.NewLocalRef(Call(encodedMember, parameters)));
    }

    public sealed class JniInstanceFields
    {
        readonly JniPeerMembers members;
        internal JniInstanceFields(JniPeerMembers members) { this.members = members; }

        object Get(string encodedMember, IJavaPeerable self) =>
            JavaStandIns.Invoke(JavaCallKind.FieldGet, members.JniPeerTypeName, encodedMember, self, Array.Empty<JniArgumentValue>());

        void Set(string encodedMember, IJavaPeerable self, JniArgumentValue value) =>
            JavaStandIns.Invoke(JavaCallKind.FieldSet, members.JniPeerTypeName, encodedMember, self, new[] { value });

        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => new JniObjectReference(JniHandles.NewLocalRef(Get(encodedMember, self)));
        public bool GetBooleanValue(string encodedMember, IJavaPeerable self) => Convert.ToBoolean(Get(encodedMember, self));
        public int GetInt32Value(string encodedMember, IJavaPeerable self) => Convert.ToInt32(Get(encodedMember, self));
        public long GetInt64Value(string encodedMember, IJavaPeerable self) => Convert.ToInt64(Get(encodedMember, self));
        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => Set(encodedMember, self, new JniArgumentValue(value));
        public void SetValue(string encodedMember, IJavaPeerable self, bool value) => Set(encodedMember, self, new JniArgumentValue(value));
        public void SetValue(string encodedMember, IJavaPeerable self, int value) => Set(encodedMember, self, new JniArgumentValue(value));
        public void SetValue(string encodedMember, IJavaPeerable self, long value) => Set(encodedMember, self, new JniArgumentValue(value));
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;
        internal JniStaticFields(JniPeerMembers members) { this.members = members; }

        object Get(string encodedMember) =>
            JavaStandIns.Invoke(JavaCallKind.StaticFieldGet, members.JniPeerTypeName, encodedMember, null, Array.Empty<JniArgumentValue>());

        void Set(string encodedMember, JniArgumentValue value) =>
            JavaStandIns.Invoke(JavaCallKind.StaticFieldSet, members.JniPeerTypeName, encodedMember, null, new[] { value });

        public JniObjectReference GetObjectValue(string encodedMember) => new JniObjectReference(JniHandles.NewLocalRef(Get(encodedMember)));
        public bool GetBooleanValue(string encodedMember) => Convert.ToBoolean(Get(encodedMember));
        public int GetInt32Value(string encodedMember) => Convert.ToInt32(Get(encodedMember));
        public long GetInt64Value(string encodedMember) => Convert.ToInt64(Get(encodedMember));
        public void SetValue(string encodedMember, JniObjectReference value) => Set(encodedMember, new JniArgumentValue(value));
        public void SetValue(string encodedMember, int value) => Set(encodedMember, new JniArgumentValue(value));
    }
}
