/*
 * Lets managed code treat a Java object that implements the MessageListener interface as an
 * IMessageListener, in both directions across JNI. Outgoing calls to OnCallInvite and
 * OnCancelledCallInvite look up the Java method ID on first use and cache it per instance. They
 * then pack the arguments as JValue handles and call the method on this object's handle. Incoming
 * calls from Java arrive through the static n_ callbacks, obtained from the Get...Handler
 * factories, which resolve the listener and arguments from raw handles and forward to the
 * interface methods.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/MessageListener", DoNotGenerateAcw=true)]
	internal class IMessageListenerInvoker : global::Java.Lang.Object, IMessageListener {

		/// <summary>
		/// Must stay valid while OnCallInvite or OnCancelledCallInvite can run, since both resolve
		/// their method IDs against this class reference; ThresholdClass also returns it.
		/// </summary>
		IntPtr class_ref;

		public static new IMessageListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IMessageListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle, so a handle whose object does not
		/// implement the Java interface throws InvalidCastException instead of producing a wrapper
		/// that would fail on its first call.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.twilio.voice.MessageListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after deletion means a second Dispose skips DeleteGlobalRef rather
			// than deleting the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
		
		public IMessageListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid within the current JNI
			// frame; promoting it to a global reference keeps it usable for the wrapper's
			// lifetime, and the local one is deleted right away.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onCallInvite_Lcom_twilio_voice_CallInvite_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate wrapping n_OnCallInvite on the first request and returns the same
		/// cached instance on every later request.
		/// </summary>
		static Delegate GetOnCallInvite_Lcom_twilio_voice_CallInvite_Handler ()
		{
			if (cb_onCallInvite_Lcom_twilio_voice_CallInvite_ == null)
				cb_onCallInvite_Lcom_twilio_voice_CallInvite_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCallInvite_Lcom_twilio_voice_CallInvite_);
			return cb_onCallInvite_Lcom_twilio_voice_CallInvite_;
		}

		/// <summary>
		/// Entry point for calls coming from Java: both handles are borrowed (DoNotTransfer), so
		/// the wrappers do not take ownership of the references Java passed in.
		/// </summary>
		static void n_OnCallInvite_Lcom_twilio_voice_CallInvite_ (IntPtr jnienv, IntPtr native__this, IntPtr native_callInvite)
		{
			global::TwilioVoice.IMessageListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IMessageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::TwilioVoice.CallInvite callInvite = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallInvite> (native_callInvite, JniHandleOwnership.DoNotTransfer);
			__this.OnCallInvite (callInvite);
		}
#pragma warning restore 0169

		IntPtr id_onCallInvite_Lcom_twilio_voice_CallInvite_;
		public unsafe void OnCallInvite (global::TwilioVoice.CallInvite callInvite)
		{
			// The signature string must match the Java method exactly or GetMethodID fails; after
			// the first successful lookup the ID is reused for this instance.
			if (id_onCallInvite_Lcom_twilio_voice_CallInvite_ == IntPtr.Zero)
				id_onCallInvite_Lcom_twilio_voice_CallInvite_ = JNIEnv.GetMethodID (class_ref, "onCallInvite", "(Lcom/twilio/voice/CallInvite;)V");
			JValue* __args = stackalloc JValue [1];
			// A null managed argument becomes a null Java reference (IntPtr.Zero) rather than
			// throwing.
			__args [0] = new JValue (callInvite == null ? IntPtr.Zero : ((global::Java.Lang.Object) callInvite).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onCallInvite_Lcom_twilio_voice_CallInvite_, __args);
		}

		static Delegate cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_;
#pragma warning disable 0169
		static Delegate GetOnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_Handler ()
		{
			if (cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_ == null)
				cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_);
			return cb_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_;
		}

		/// <summary>
		/// Same pattern as the call-invite callback, with a third borrowed handle for the exception
		/// object.
		/// </summary>
		static void n_OnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cancelledCallInvite, IntPtr native_callException)
		{
			global::TwilioVoice.IMessageListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IMessageListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::TwilioVoice.CancelledCallInvite cancelledCallInvite = global::Java.Lang.Object.GetObject<global::TwilioVoice.CancelledCallInvite> (native_cancelledCallInvite, JniHandleOwnership.DoNotTransfer);
			global::TwilioVoice.CallException callException = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallException> (native_callException, JniHandleOwnership.DoNotTransfer);
			__this.OnCancelledCallInvite (cancelledCallInvite, callException);
		}
#pragma warning restore 0169

		IntPtr id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_;
		public unsafe void OnCancelledCallInvite (global::TwilioVoice.CancelledCallInvite cancelledCallInvite, global::TwilioVoice.CallException callException)
		{
			if (id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_ == IntPtr.Zero)
				id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_ = JNIEnv.GetMethodID (class_ref, "onCancelledCallInvite", "(Lcom/twilio/voice/CancelledCallInvite;Lcom/twilio/voice/CallException;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (cancelledCallInvite == null ? IntPtr.Zero : ((global::Java.Lang.Object) cancelledCallInvite).Handle);
			// The cast shows CallException derives from Java.Lang.Throwable, so its handle is
			// taken from the Throwable rather than from Java.Lang.Object.
			__args [1] = new JValue (callException == null ? IntPtr.Zero : ((global::Java.Lang.Throwable) callException).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_onCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_, __args);
		}

		/// <summary>
		/// Describes the Java interface type; java_class_ref reads its class handle for the
		/// instance check in Validate.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/MessageListener", typeof (IMessageListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
