/*
 * Carries a Java unregistration listener's results into .NET and back. Two EventArgs classes hold
 * the values of the error and success outcomes. An internal invoker wraps a Java object that
 * implements the listener interface. Calls from Java come in through the static n_ methods, which
 * find the managed listener for the receiving handle, turn the JNI arguments into managed objects
 * and strings, and pass them to OnError or OnUnregistered. Calls going the other way use the
 * invoker's own OnError and OnUnregistered, which look up the Java method once, make JNI strings,
 * call Java and free those strings even on failure.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	/// <summary>
	/// Read-only holder for a failed unregistration; the constructor stores its three arguments
	/// exactly as given, nulls included, and the properties only return them.
	/// </summary>
	public class UnregistrationErrorEventArgs : EventArgs
	{
		RegistrationException registrationException;
		string accessToken;
		string fcmToken;

		public UnregistrationErrorEventArgs(RegistrationException registrationException, string accessToken, string fcmToken) : base()
		{
			this.registrationException = registrationException;
			this.accessToken = accessToken;
			this.fcmToken = fcmToken;
		}

		public RegistrationException RegistrationException
		{
			get { return registrationException; }
		}
		public string AccessToken
		{
			get { return accessToken; }
		}
		public string FcmToken
		{
			get { return fcmToken; }
		}
	}

	/// <summary>
	/// Success counterpart of the error arguments: it has the same two tokens and no exception.
	/// </summary>
	public class UnregisteredEventArgs : EventArgs
	{
		string accessToken;
		string fcmToken;

		public UnregisteredEventArgs(string accessToken, string fcmToken) : base()
		{
			this.accessToken = accessToken;
			this.fcmToken = fcmToken;
		}

		public string AccessToken
		{
			get { return accessToken; }
		}

		public string FcmToken
		{
			get { return fcmToken; }
		}
	}

	[global::Android.Runtime.Register ("com/twilio/voice/UnregistrationListener", DoNotGenerateAcw=true)]
	internal class IUnregistrationListenerInvoker : global::Java.Lang.Object, IUnregistrationListener {

		/// <summary>
		/// Member table keyed by the Java interface name, not by the class of the wrapped object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/UnregistrationListener", typeof (IUnregistrationListenerInvoker));

		/// <summary>
		/// Handle of the Java interface itself, used only by Validate; it differs from the
		/// class_ref field, which holds the concrete class of the wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Unlike the other wrappers, this returns the per-instance class_ref, the runtime
			// class of the wrapped Java object, rather than the static interface handle.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference created in the constructor and released in Dispose; the method IDs
		/// below are looked up against it, so it has to stay valid for as long as those methods can
		/// run.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// transfer decides whether the returned wrapper owns the handle or leaves it with the
		/// caller.
		/// </summary>
		public static IUnregistrationListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IUnregistrationListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle whose class does not implement the
		/// interface throws InvalidCastException naming its real class and never gets wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.twilio.voice.UnregistrationListener'.");
			return handle;
		}

		/// <summary>
		/// Zeroing the field after the delete means a second Dispose skips DeleteGlobalRef, so the
		/// reference is never freed twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IUnregistrationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only in the current native
			// frame. It is therefore promoted to a global reference that lasts as long as the
			// invoker, and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate built on first request and reused for every later request, so the runtime
		/// registers the same callback each time.
		/// </summary>
		static Delegate? cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetOnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_);
			return cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Handles are read with DoNotTransfer because the calling Java frame keeps ownership of
		/// them. The null-forgiving operators let a null Java argument reach the managed OnError as
		/// null.
		/// </summary>
		static void n_OnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_registrationException, IntPtr native_accessToken, IntPtr native_fcmToken)
		{
			global::TwilioVoice.IUnregistrationListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IUnregistrationListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.RegistrationException? registrationException = global::Java.Lang.Object.GetObject<global::TwilioVoice.RegistrationException>(native_registrationException, JniHandleOwnership.DoNotTransfer);
			string? accessToken = JNIEnv.GetString (native_accessToken, JniHandleOwnership.DoNotTransfer);
			string? fcmToken = JNIEnv.GetString (native_fcmToken, JniHandleOwnership.DoNotTransfer);
			__this.OnError (registrationException!, accessToken!, fcmToken!);
		}

		/// <summary>
		/// Method ID cached per invoker; zero means it has not been looked up yet, so the first
		/// OnError call pays for GetMethodID.
		/// </summary>
		IntPtr id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_;
		public unsafe void OnError (global::TwilioVoice.RegistrationException registrationException, string accessToken, string fcmToken)
		{
			if (id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/twilio/voice/RegistrationException;Ljava/lang/String;Ljava/lang/String;)V");
			// Both strings are new local references owned by this method; the finally block
			// deletes them even if the Java call throws.
			IntPtr native_accessToken = JNIEnv.NewString (accessToken);
			IntPtr native_fcmToken = JNIEnv.NewString (fcmToken);
			try {
			JValue* __args = stackalloc JValue [3];
			// A null exception is sent to Java as a null reference instead of failing on the cast.
			__args [0] = new JValue ((registrationException == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) registrationException).Handle);
			__args [1] = new JValue (native_accessToken);
			__args [2] = new JValue (native_fcmToken);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
			JNIEnv.DeleteLocalRef (native_accessToken);
			JNIEnv.DeleteLocalRef (native_fcmToken);
			}
		}

		/// <summary>
		/// Lazily cached delegate for onUnregistered, built the same way as the onError one.
		/// </summary>
		static Delegate? cb_onUnregistered_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetOnUnregistered_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onUnregistered_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onUnregistered_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnUnregistered_Ljava_lang_String_Ljava_lang_String_);
			return cb_onUnregistered_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Works like the onError entry point, with two string arguments and no exception.
		/// </summary>
		static void n_OnUnregistered_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_accessToken, IntPtr native_fcmToken)
		{
			global::TwilioVoice.IUnregistrationListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IUnregistrationListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? accessToken = JNIEnv.GetString (native_accessToken, JniHandleOwnership.DoNotTransfer);
			string? fcmToken = JNIEnv.GetString (native_fcmToken, JniHandleOwnership.DoNotTransfer);
			__this.OnUnregistered (accessToken!, fcmToken!);
		}

		IntPtr id_onUnregistered_Ljava_lang_String_Ljava_lang_String_;
		public unsafe void OnUnregistered (string accessToken, string fcmToken)
		{
			if (id_onUnregistered_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onUnregistered_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onUnregistered", "(Ljava/lang/String;Ljava/lang/String;)V");
			// Example: OnUnregistered("a", "b") creates two JNI strings, places them at argument
			// slots 0 and 1, and deletes both after CallVoidMethod returns or throws.
			IntPtr native_accessToken = JNIEnv.NewString (accessToken);
			IntPtr native_fcmToken = JNIEnv.NewString (fcmToken);
			try {
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_accessToken);
			__args [1] = new JValue (native_fcmToken);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onUnregistered_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
			JNIEnv.DeleteLocalRef (native_accessToken);
			JNIEnv.DeleteLocalRef (native_fcmToken);
			}
		}

	}
}
