/*
 * Carries registration results as event arguments and wraps a Java RegistrationListener object so
 * managed code can call it, while static callbacks route calls made from Java into managed
 * listener implementations. The two event-argument classes hold the access token, the fcm token
 * and, for ErrorEventArgs, the RegistrationException, matching the parameters of OnError and
 * OnRegistered. IRegistrationListenerInvoker validates a Java handle, keeps a global reference to
 * the object's runtime class, and calls onError or onRegistered through method IDs it looks up on
 * first use and caches per instance. The static n_ methods work the other way: they turn raw JNI
 * handles into managed objects and strings and call the managed listener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	/// <summary>
	/// Set only in the constructor and exposed through read-only properties; nothing here rejects
	/// null arguments.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		RegistrationException registrationException;
		string accessToken;
		string fcmToken;

		public ErrorEventArgs(RegistrationException registrationException, string accessToken, string fcmToken) : base()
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
	/// Same read-only pattern as ErrorEventArgs, holding only the two token values that
	/// OnRegistered receives.
	/// </summary>
	public class RegisteredEventArgs : EventArgs
	{
		string accessToken;
		string fcmToken;

		public RegisteredEventArgs(string accessToken, string fcmToken) : base()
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

	/// <summary>
	/// DoNotGenerateAcw means no Java wrapper class is produced for this type, so instances can
	/// only wrap Java objects that already implement the interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/twilio/voice/RegistrationListener", DoNotGenerateAcw=true)]
	internal class IRegistrationListenerInvoker : global::Java.Lang.Object, IRegistrationListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/RegistrationListener", typeof (IRegistrationListenerInvoker));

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
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object, not the interface.
		/// Method IDs are looked up against it, ThresholdClass returns it, and Dispose releases it.
		/// </summary>
		IntPtr class_ref;

		public static IRegistrationListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IRegistrationListener> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base-constructor argument. A handle to an object that does not implement the
		/// interface throws InvalidCastException, naming its actual Java class, before any wrapper
		/// state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.twilio.voice.RegistrationListener'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check makes a second Dispose harmless: the global reference is deleted once
			// and then cleared.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRegistrationListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference. It is promoted to a global one so it
			// outlives the current JNI frame, and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Created on first request and kept in a static field, so the Java onError native binding
		/// reuses one delegate that stays reachable.
		/// </summary>
		static Delegate? cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetOnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_);
			return cb_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls onError on a managed listener. DoNotTransfer leaves the
		/// caller's JNI references untouched, and a null Java string or exception arrives as null
		/// despite the non-null annotations.
		/// </summary>
		static void n_OnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_registrationException, IntPtr native_accessToken, IntPtr native_fcmToken)
		{
			global::TwilioVoice.IRegistrationListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IRegistrationListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.RegistrationException? registrationException = global::Java.Lang.Object.GetObject<global::TwilioVoice.RegistrationException>(native_registrationException, JniHandleOwnership.DoNotTransfer);
			string? accessToken = JNIEnv.GetString (native_accessToken, JniHandleOwnership.DoNotTransfer);
			string? fcmToken = JNIEnv.GetString (native_fcmToken, JniHandleOwnership.DoNotTransfer);
			__this.OnError (registrationException!, accessToken!, fcmToken!);
		}

		IntPtr id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_;
		public unsafe void OnError (global::TwilioVoice.RegistrationException registrationException, string accessToken, string fcmToken)
		{
			// The ID is resolved once per instance from class_ref, using the JNI signature of a
			// void method that takes the exception and two strings.
			if (id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/twilio/voice/RegistrationException;Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_accessToken = JNIEnv.NewString (accessToken);
			IntPtr native_fcmToken = JNIEnv.NewString (fcmToken);
			// Both strings are local references created just above. The finally block deletes them
			// even if the Java call throws, so repeated calls do not fill the local reference
			// table.
			try {
			JValue* __args = stackalloc JValue [3];
			// A null exception is passed to Java as a null reference. The argument order must
			// match the signature used for the method ID.
			__args [0] = new JValue ((registrationException == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) registrationException).Handle);
			__args [1] = new JValue (native_accessToken);
			__args [2] = new JValue (native_fcmToken);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
			JNIEnv.DeleteLocalRef (native_accessToken);
			JNIEnv.DeleteLocalRef (native_fcmToken);
			}
		}

		static Delegate? cb_onRegistered_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetOnRegistered_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_onRegistered_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_onRegistered_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnRegistered_Ljava_lang_String_Ljava_lang_String_);
			return cb_onRegistered_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Mirrors the onError callback with only the two token strings; either may be null if Java
		/// passed null.
		/// </summary>
		static void n_OnRegistered_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_accessToken, IntPtr native_fcmToken)
		{
			global::TwilioVoice.IRegistrationListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IRegistrationListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? accessToken = JNIEnv.GetString (native_accessToken, JniHandleOwnership.DoNotTransfer);
			string? fcmToken = JNIEnv.GetString (native_fcmToken, JniHandleOwnership.DoNotTransfer);
			__this.OnRegistered (accessToken!, fcmToken!);
		}

		IntPtr id_onRegistered_Ljava_lang_String_Ljava_lang_String_;
		public unsafe void OnRegistered (string accessToken, string fcmToken)
		{
			// Same lazy per-instance lookup as OnError, here for a void method with two string
			// parameters.
			if (id_onRegistered_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onRegistered_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onRegistered", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr native_accessToken = JNIEnv.NewString (accessToken);
			IntPtr native_fcmToken = JNIEnv.NewString (fcmToken);
			try {
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_accessToken);
			__args [1] = new JValue (native_fcmToken);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRegistered_Ljava_lang_String_Ljava_lang_String_, __args);
			} finally {
			JNIEnv.DeleteLocalRef (native_accessToken);
			JNIEnv.DeleteLocalRef (native_fcmToken);
			}
		}

	}
}
