/*
 * Binds an abstract Java call class so managed code can call into Java call objects and also
 * supply managed subclasses that Java calls back. InternalCall declares its members with Register
 * attributes that name the Java method, its JNI signature and a static handler getter. Each getter
 * builds and caches a delegate for a static n_ method, which finds the managed object for the Java
 * handle and forwards the call. Of the bound Java methods, only OnError has a body here, and it
 * calls the Java method virtually. InternalCallInvoker is the concrete wrapper for Java objects
 * with no managed subclass, and it forwards each abstract member to Java by a name-plus-signature
 * ID.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	[global::Android.Runtime.Register ("com/twilio/voice/InternalCall", DoNotGenerateAcw=true)]
	public abstract class InternalCall : global::Java.Lang.Object {

		/// <summary>
		/// One cached delegate per Java method, filled on first request by the matching handler
		/// getter and shared by all instances.
		/// </summary>
		static global::System.Delegate? cb_isMuted;
		static global::System.Delegate? cb_getSid;
		static global::System.Delegate? cb_disconnect;
		static global::System.Delegate? cb_getState;
		static global::System.Delegate? cb_mute_Z;
		static global::System.Delegate? cb_onError_Lcom_twilio_voice_VoiceException_;
		static global::System.Delegate? cb_sendDigits_Ljava_lang_String_;


		public abstract bool IsMuted {
			[global::Android.Runtime.Register ("isMuted", "()Z", "GetIsMutedHandler")]
			get;
		}

		public abstract string? Sid {
			[global::Android.Runtime.Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get;
		}

		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler")]
		public abstract void Disconnect ();

		/// <summary>
		/// Returns the Call.State object, which n_GetState hands back to Java as a new local
		/// reference.
		/// </summary>
		[global::Android.Runtime.Register ("getState", "()Lcom/twilio/voice/Call$State;", "GetGetStateHandler")]
		public abstract Call.State GetState ();

		[global::Android.Runtime.Register ("mute", "(Z)V", "GetMute_ZHandler")]
		public abstract void Mute (bool mute);

		[global::Android.Runtime.Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler")]
		public abstract void SendDigits (string digits);

		/// <summary>
		/// Resolved from _members on each read rather than stored, so it refers to the same Java
		/// class that ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Describes the Java class for InternalCall itself. InternalCallInvoker declares its own
		/// instance with its own managed type.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/twilio/voice/InternalCall", typeof (InternalCall));

		/// <summary>
		/// Only wraps an existing Java object: the handle and its ownership pass straight to
		/// Java.Lang.Object.
		/// </summary>
		protected InternalCall (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		static Delegate GetIsMutedHandler ()
		{
			if (cb_isMuted == null)
				cb_isMuted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsMuted);
			return cb_isMuted;
		}

		/// <summary>
		/// Called from Java on a managed subclass. The handle is mapped to the managed peer without
		/// taking ownership, and the property value is returned as a JNI boolean.
		/// </summary>
		static bool n_IsMuted (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsMuted;
		}

		static Delegate GetGetSidHandler ()
		{
			if (cb_getSid == null)
				cb_getSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSid);
			return cb_getSid;
		}

		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new Java string local reference built from Sid for the Java caller.
			return JNIEnv.NewString (__this.Sid);
		}

		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Disconnect ();
		}

		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetState);
			return cb_getState;
		}

		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed State object to a local JNI reference for the return value.
			return JNIEnv.ToLocalJniHandle (__this.GetState ());
		}

		static Delegate GetMute_ZHandler ()
		{
			if (cb_mute_Z == null)
				cb_mute_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Mute_Z);
			return cb_mute_Z;
		}

		static void n_Mute_Z (IntPtr jnienv, IntPtr native__this, bool mute)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Mute (mute);
		}

		static Delegate GetOnError_Lcom_twilio_voice_VoiceException_Handler ()
		{
			if (cb_onError_Lcom_twilio_voice_VoiceException_ == null)
				cb_onError_Lcom_twilio_voice_VoiceException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_twilio_voice_VoiceException_);
			return cb_onError_Lcom_twilio_voice_VoiceException_;
		}

		/// <summary>
		/// Forwards the Java onError call to the managed override; a null Java exception reaches
		/// OnError as null.
		/// </summary>
		static void n_OnError_Lcom_twilio_voice_VoiceException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_voiceException)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.VoiceException? voiceException = global::Java.Lang.Object.GetObject<global::TwilioVoice.VoiceException>(native_voiceException, JniHandleOwnership.DoNotTransfer);

			__this.OnError (voiceException!);
		}
		[global::Android.Runtime.Register ("onError", "(Lcom/twilio/voice/VoiceException;)V", "GetOnError_Lcom_twilio_voice_VoiceException_Handler")]
		public virtual unsafe void OnError (global::TwilioVoice.VoiceException? voiceException)
		{
			// Calls the Java onError virtually, so a Java override runs. GC.KeepAlive keeps the
			// exception wrapper reachable until the call completes, so its handle stays valid for
			// the whole call.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((voiceException == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) voiceException).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onError.(Lcom/twilio/voice/VoiceException;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (voiceException);
			}
		}

		static Delegate GetSendDigits_Ljava_lang_String_Handler ()
		{
			if (cb_sendDigits_Ljava_lang_String_ == null)
				cb_sendDigits_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SendDigits_Ljava_lang_String_);
			return cb_sendDigits_Ljava_lang_String_;
		}

		static void n_SendDigits_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_digits)
		{
			global::TwilioVoice.InternalCall __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.InternalCall>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converted to a managed string without freeing the caller's reference; a null Java
			// string becomes null.
			string? digits = JNIEnv.GetString (native_digits, JniHandleOwnership.DoNotTransfer);
			__this.SendDigits (digits!);
		}

	}

	/// <summary>
	/// Concrete wrapper used for Java InternalCall objects that have no managed subclass; each
	/// override forwards to the Java implementation.
	/// </summary>
	[global::Android.Runtime.Register ("com/twilio/voice/InternalCall", DoNotGenerateAcw=true)]
	internal class InternalCallInvoker : InternalCall {

		public InternalCallInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// A separate member table, so ThresholdType reports the invoker type; the JNI class name
		/// is the same as InternalCall's.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/InternalCall", typeof (InternalCallInvoker));

		public override unsafe bool IsMuted {
			[global::Android.Runtime.Register ("isMuted", "()Z", "GetIsMutedHandler")]
			get {
				const string __id = "isMuted.()Z";
				try {
					// Invokes isMuted on the Java object by its name-and-signature ID; it takes no
					// arguments, hence null.
					return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

		public override unsafe string? Sid {
			[global::Android.Runtime.Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				const string __id = "getSid.()Ljava/lang/String;";
				try {
					// TransferLocalRef hands the returned local reference to GetString, which
					// frees it after reading the string.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			const string __id = "disconnect.()V";
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("getState", "()Lcom/twilio/voice/Call$State;", "GetGetStateHandler")]
		public override unsafe global::TwilioVoice.Call.State GetState ()
		{
			const string __id = "getState.()Lcom/twilio/voice/Call$State;";
			try {
				// Wraps the returned State object and takes over its local reference with
				// TransferLocalRef.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		[global::Android.Runtime.Register ("mute", "(Z)V", "GetMute_ZHandler")]
		public override unsafe void Mute (bool mute)
		{
			const string __id = "mute.(Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The bool is passed as a JNI boolean in the single argument slot that the (Z)V
				// signature expects.
				__args [0] = new JniArgumentValue (mute);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler")]
		public override unsafe void SendDigits (string digits)
		{
			const string __id = "sendDigits.(Ljava/lang/String;)V";
			// Local reference for the digits string, deleted in the finally block whether or not
			// the Java call throws.
			IntPtr native_digits = JNIEnv.NewString (digits);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_digits);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_digits);
			}
		}

	}
}
