/*
 * Wraps a Java object that implements the tvo/webrtc/CalledByNative annotation interface, so
 * managed code can call its value, annotationType, equals, hashCode and toString methods through
 * JNI. The constructor checks the handle's class and keeps a global reference to the object's own
 * runtime class. Each instance method looks up its Java method ID against that reference on its
 * first call and caches the ID in a field. The static n_ methods run the other way: Java calls
 * them with a raw handle, and they find the managed peer and forward the call to it. The
 * Get...Handler methods each give out one cached delegate, and Dispose releases the class
 * reference.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Tvo.Webrtc {
    [Android.Runtime.RegisterAttribute ("tvo/webrtc/CalledByNative", DoNotGenerateAcw=true)]
    internal class ICalledByNativeInvoker : Java.Lang.Object, Tvo.Webrtc.ICalledByNative, Java.Lang.Annotation.IAnnotation {
        /// <summary>
        /// This is the annotation interface's class, taken from _members, and only Validate uses
        /// it; class_ref is the wrapped object's concrete class instead.
        /// </summary>
        static IntPtr java_class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            // Returns the concrete runtime class held in class_ref rather than the interface
            // class.
            get { return class_ref; }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// This global reference is owned by this instance and freed in Dispose; method IDs are
        /// resolved against it, so calls reach the concrete implementation.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// The transfer value tells the runtime whether the caller's reference to the handle is
        /// handed over or stays with the caller.
        /// </summary>
        public static new Tvo.Webrtc.ICalledByNative GetObject (IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<Tvo.Webrtc.ICalledByNative> (handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor, so a handle of the wrong class throws
        /// InvalidCastException, naming its actual class, before any peer is set up.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "tvo.webrtc.CalledByNative"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            // The zero check, together with the reset below, keeps a repeated Dispose from
            // deleting the same global reference twice.
            if (this.class_ref != IntPtr.Zero)
                Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public ICalledByNativeInvoker (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass returns a local reference, which is promoted to a global one so it
            // outlives the current JNI frame; the local copy is then deleted so it does not fill
            // the local reference table.
            IntPtr members = JNIEnv.GetObjectClass (Handle);
            class_ref = JNIEnv.NewGlobalRef (members);
            JNIEnv.DeleteLocalRef (members);
        }

        /// <summary>
        /// Built on first use and held in a static field, so the delegate stays reachable for as
        /// long as Java may call through it.
        /// </summary>
        static Delegate cb_value;
#pragma warning disable 0169
        static Delegate GetValueHandler ()
        {
            if (cb_value == null)
                cb_value = Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Value);
            return cb_value;
        }

        /// <summary>
        /// DoNotTransfer leaves ownership of native__this with the Java caller; the managed result
        /// goes back to Java as a new Java string.
        /// </summary>
        static IntPtr n_Value (IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Tvo.Webrtc.ICalledByNative> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer).Value ());
        }
#pragma warning restore 0169

        IntPtr id_value;
        public unsafe string Value ()
        {
            // A zero ID means the lookup has not run yet; the signature ()Ljava/lang/String; means
            // the method takes no arguments and returns a String.
            if (id_value == IntPtr.Zero)
                id_value = JNIEnv.GetMethodID (class_ref, "value", "()Ljava/lang/String;");
            // TransferLocalRef lets GetString take ownership of the local reference returned by
            // the call, so the caller does not release it.
            return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_value), JniHandleOwnership.TransferLocalRef);
        }

        static Delegate cb_annotationType;
#pragma warning disable 0169
        static Delegate GetAnnotationTypeHandler ()
        {
            if (cb_annotationType == null)
                cb_annotationType = Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AnnotationType);
            return cb_annotationType;
        }

        static IntPtr n_AnnotationType (IntPtr jnienv, IntPtr native__this)
        {
            // The cast selects the IAnnotation form of AnnotationType, and ToLocalJniHandle hands
            // the resulting Class back to Java as a local reference.
            return JNIEnv.ToLocalJniHandle (((global::Java.Lang.Annotation.IAnnotation) global::Java.Lang.Object.GetObject<Tvo.Webrtc.ICalledByNative> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer)).AnnotationType ());
        }
#pragma warning restore 0169

        IntPtr id_annotationType;
        public unsafe global::Java.Lang.Class AnnotationType ()
        {
            if (id_annotationType == IntPtr.Zero)
                id_annotationType = JNIEnv.GetMethodID (class_ref, "annotationType", "()Ljava/lang/Class;");
            // With TransferLocalRef, the wrapped Class takes ownership of the local reference
            // returned by the call.
            return global::Java.Lang.Object.GetObject<Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_annotationType), JniHandleOwnership.TransferLocalRef);
        }

        static Delegate cb_equals_Ljava_lang_Object_;
#pragma warning disable 0169
        static Delegate GetEquals_Ljava_lang_Object_Handler ()
        {
            if (cb_equals_Ljava_lang_Object_ == null)
                cb_equals_Ljava_lang_Object_ = Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Equals_Ljava_lang_Object_);
            return cb_equals_Ljava_lang_Object_;
        }

        /// <summary>
        /// Both incoming handles stay owned by the Java caller, so neither is released here.
        /// </summary>
        static bool n_Equals_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj)
        {
            global::Tvo.Webrtc.ICalledByNative __this = global::Java.Lang.Object.GetObject<Tvo.Webrtc.ICalledByNative> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object obj = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_obj, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            bool __ret = ((global::Java.Lang.Annotation.IAnnotation) __this).Equals (obj);
            return __ret;
        }
#pragma warning restore 0169

        IntPtr id_equals_Ljava_lang_Object_;
        public unsafe bool Equals (global::Java.Lang.Object obj)
        {
            if (id_equals_Ljava_lang_Object_ == IntPtr.Zero)
                id_equals_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "equals", "(Ljava/lang/Object;)Z");
            JValue* __args = stackalloc JValue [1];
            // A null argument is sent as a zero handle, which Java receives as null.
            __args [0] = new JValue (obj == null ? IntPtr.Zero : ((global::Java.Lang.Object) obj).Handle);
            bool __rm = JNIEnv.CallBooleanMethod (Handle, id_equals_Ljava_lang_Object_, __args);
            return __rm;
        }

        static Delegate cb_hashCode;
#pragma warning disable 0169
        static Delegate GetGetHashCodeHandler ()
        {
            if (cb_hashCode == null)
                cb_hashCode = Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHashCode);
            return cb_hashCode;
        }

        static int n_GetHashCode (IntPtr jnienv, IntPtr native__this)
        {
            return ((global::Java.Lang.Annotation.IAnnotation) global::Java.Lang.Object.GetObject<Tvo.Webrtc.ICalledByNative> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer)).GetHashCode ();
        }
#pragma warning restore 0169

        IntPtr id_hashCode;
        public unsafe int GetHashCode ()
        {
            if (id_hashCode == IntPtr.Zero)
                id_hashCode = JNIEnv.GetMethodID (class_ref, "hashCode", "()I");
            int __rm = JNIEnv.CallIntMethod (Handle, id_hashCode);
            return __rm;
        }

        static Delegate cb_toString;
#pragma warning disable 0169
        static Delegate GetToStringHandler ()
        {
            if (cb_toString == null)
                cb_toString = Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToString);
            return cb_toString;
        }

        static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
        {
            return JNIEnv.NewString (((global::Java.Lang.Annotation.IAnnotation) global::Java.Lang.Object.GetObject<Tvo.Webrtc.ICalledByNative> (jnienv, native__this, Android.Runtime.JniHandleOwnership.DoNotTransfer)).ToString ());
        }
#pragma warning restore 0169

        IntPtr id_toString;
        /// <summary>
        /// Works the same way as Value: one cached method-ID lookup, then the returned local string
        /// reference is copied and released.
        /// </summary>
        public unsafe string ToString ()
        {
            if (id_toString == IntPtr.Zero)
                id_toString = JNIEnv.GetMethodID (class_ref, "toString", "()Ljava/lang/String;");
            return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_toString), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Pairs the Java type name with this managed type; java_class_ref and ThresholdType both
        /// read from it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("tvo/webrtc/CalledByNative", typeof (ICalledByNativeInvoker));
    }
}
