/*
 * Exposes the Java Voice class and its nested RegistrationChannel enum to C# through JNI. Each
 * static member builds a JNI member id of the form name.signature and turns its C# arguments into
 * JNI handles: null becomes IntPtr.Zero, and strings and dictionaries become new Java local
 * references. It then invokes the Java static method through the shared _members table and wraps
 * any returned object as a managed peer. Finally blocks delete the temporary references and keep
 * managed arguments alive, so cleanup also runs when the Java call throws. VoiceInvoker supplies
 * the concrete type needed to wrap Java instances of the abstract Voice.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']"
	[global::Android.Runtime.Register ("com/twilio/voice/Voice", DoNotGenerateAcw=true)]
	public abstract partial class Voice : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice.RegistrationChannel']"
		[global::Android.Runtime.Register ("com/twilio/voice/Voice$RegistrationChannel", DoNotGenerateAcw=true)]
		public sealed partial class RegistrationChannel : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice.RegistrationChannel']/field[@name='FCM']"
			[Register ("FCM")]
			public static global::TwilioVoice.Voice.RegistrationChannel Fcm {
				// Each read does a fresh JNI lookup of the static FCM field on the Java enum
				// class. The returned local reference goes to GetObject with TransferLocalRef, so
				// the wrapper takes ownership and the caller must not delete it.
				get {
					// The id joins the Java field name and its JNI type descriptor with a dot; the
					// descriptor must match the field as declared in Java.
					const string __id = "FCM.Lcom/twilio/voice/Voice$RegistrationChannel;";

					var __v = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Voice.RegistrationChannel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Resolves the enum class by its JNI binary name, where the nested class is written
			/// with $ as Java names inner classes; every member of RegistrationChannel reaches Java
			/// through this table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Voice$RegistrationChannel", typeof (RegistrationChannel));

			/// <summary>
			/// Raw JNI handle of the enum class, taken from the peer type held in _members; it is
			/// not a new reference, so callers must not delete it.
			/// </summary>
			internal static new IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Both attributes hide this plumbing from the debugger and from code completion; the
			/// property hands _members to the Java.Lang.Object base so it uses this type's member
			/// table.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// ThresholdClass and ThresholdType report the Java class and managed type this peer is
			/// bound to; both read the same _members, so they always agree.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java enum constant; transfer decides whether this wrapper takes
			/// over the incoming reference or leaves it with the caller.
			/// </summary>
			internal RegistrationChannel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		/// <summary>
		/// Member table for the Java Voice class; every static member below resolves its method id
		/// through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Voice", typeof (Voice));

		/// <summary>
		/// JNI handle for the Java Voice class itself, distinct from RegistrationChannel.class_ref,
		/// which names the nested enum class.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected because Voice is abstract; Java Voice objects are wrapped through
		/// VoiceInvoker, whose constructor forwards here.
		/// </summary>
		protected Voice (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Backed by the Java static getAudioDevice/setAudioDevice pair, so every get and set
		/// crosses JNI and the value lives on the Java side rather than in a C# field.
		/// </summary>
		public static unsafe global::TwilioVoice.IAudioDevice AudioDevice {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']/method[@name='getAudioDevice' and count(parameter)=0]"
			[Register ("getAudioDevice", "()Lcom/twilio/voice/AudioDevice;", "")]
			get {
				const string __id = "getAudioDevice.()Lcom/twilio/voice/AudioDevice;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// The Java result arrives as a local reference that GetObject takes over and
					// wraps as IAudioDevice.
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.IAudioDevice> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']/method[@name='setAudioDevice' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.AudioDevice']]"
			[Register ("setAudioDevice", "(Lcom/twilio/voice/AudioDevice;)V", "")]
			set {
				const string __id = "setAudioDevice.(Lcom/twilio/voice/AudioDevice;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value reaches Java as a null reference; otherwise the existing handle
					// of the managed peer is passed, so no reference is created here or needs
					// deleting.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.StaticMethods.InvokeVoidMethod (__id, __args);
				} finally {
					// Keeps the managed wrapper reachable until the Java call has returned, since
					// only its raw handle was passed and an earlier collection of the wrapper
					// could release that handle mid-call.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']/method[@name='connect' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.twilio.voice.ConnectOptions'] and parameter[3][@type='com.twilio.voice.Call.Listener']]"
		[Register ("connect", "(Landroid/content/Context;Lcom/twilio/voice/ConnectOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;", "")]
		public static unsafe global::TwilioVoice.Call Connect (global::Android.Content.Context context, global::TwilioVoice.ConnectOptions connectOptions, global::TwilioVoice.Call.IListener listener)
		{
			const string __id = "connect.(Landroid/content/Context;Lcom/twilio/voice/ConnectOptions;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;";
			try {
				// The argument block lives on the stack for the duration of the call; its order
				// must match the Java signature: Context, ConnectOptions, Call$Listener.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((connectOptions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) connectOptions).Handle);
				__args [2] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The Call returned by Java comes back as a local reference that GetObject takes
				// over while building the managed Call.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// All three arguments are kept alive until here because the Java method received
				// only their handles.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (connectOptions);
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']/method[@name='handleMessage' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;'] and parameter[3][@type='com.twilio.voice.MessageListener']]"
		[Register ("handleMessage", "(Landroid/content/Context;Ljava/util/Map;Lcom/twilio/voice/MessageListener;)Z", "")]
		public static unsafe bool HandleMessage (global::Android.Content.Context context, global::System.Collections.Generic.IDictionary<string, string> data, global::TwilioVoice.IMessageListener listener)
		{
			const string __id = "handleMessage.(Landroid/content/Context;Ljava/util/Map;Lcom/twilio/voice/MessageListener;)Z";
			// Copies the dictionary into a new Java Map before the try; this local reference is
			// owned by the method and deleted in finally. The Context and listener handles are
			// different: they belong to their wrappers.
			IntPtr native_data = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_data);
				__args [2] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The Java boolean comes back as a plain value, so there is no handle to wrap or
				// release.
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __args);
				return __rm;
			} finally {
				// Frees the only JNI reference this method created; data itself is kept alive just
				// until the call has finished.
				JNIEnv.DeleteLocalRef (native_data);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (data);
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']/method[@name='register' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.twilio.voice.Voice.RegistrationChannel'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.twilio.voice.RegistrationListener']]"
		[Register ("register", "(Ljava/lang/String;Lcom/twilio/voice/Voice$RegistrationChannel;Ljava/lang/String;Lcom/twilio/voice/RegistrationListener;)V", "")]
		public static unsafe void Register (string accessToken, global::TwilioVoice.Voice.RegistrationChannel registrationChannel, string registrationToken, global::TwilioVoice.IRegistrationListener listener)
		{
			const string __id = "register.(Ljava/lang/String;Lcom/twilio/voice/Voice$RegistrationChannel;Ljava/lang/String;Lcom/twilio/voice/RegistrationListener;)V";
			// Both tokens become new Java strings whose local references this method owns; finally
			// deletes them once the call returns or throws.
			IntPtr native_accessToken = JNIEnv.NewString (accessToken);
			IntPtr native_registrationToken = JNIEnv.NewString (registrationToken);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_accessToken);
				// The channel, for example Voice.RegistrationChannel.Fcm, is passed by its
				// existing enum handle; null becomes IntPtr.Zero.
				__args [1] = new JniArgumentValue ((registrationChannel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) registrationChannel).Handle);
				__args [2] = new JniArgumentValue (native_registrationToken);
				__args [3] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				// The Java method returns void, so apart from an exception the listener argument
				// is the only channel this call offers for reporting an outcome.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_accessToken);
				JNIEnv.DeleteLocalRef (native_registrationToken);
				// Only the channel and listener need KeepAlive; the two strings were already
				// copied into Java strings that finally deletes.
				global::System.GC.KeepAlive (registrationChannel);
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Voice']/method[@name='unregister' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.twilio.voice.Voice.RegistrationChannel'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.twilio.voice.UnregistrationListener']]"
		[Register ("unregister", "(Ljava/lang/String;Lcom/twilio/voice/Voice$RegistrationChannel;Ljava/lang/String;Lcom/twilio/voice/UnregistrationListener;)V", "")]
		public static unsafe void Unregister (string accessToken, global::TwilioVoice.Voice.RegistrationChannel registrationChannel, string registrationToken, global::TwilioVoice.IUnregistrationListener listener)
		{
			// Mirrors Register step for step with the same argument order and cleanup; only the
			// Java method name and the listener type differ.
			const string __id = "unregister.(Ljava/lang/String;Lcom/twilio/voice/Voice$RegistrationChannel;Ljava/lang/String;Lcom/twilio/voice/UnregistrationListener;)V";
			IntPtr native_accessToken = JNIEnv.NewString (accessToken);
			IntPtr native_registrationToken = JNIEnv.NewString (registrationToken);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_accessToken);
				__args [1] = new JniArgumentValue ((registrationChannel == null) ? IntPtr.Zero : ((global::Java.Lang.Object) registrationChannel).Handle);
				__args [2] = new JniArgumentValue (native_registrationToken);
				__args [3] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_accessToken);
				JNIEnv.DeleteLocalRef (native_registrationToken);
				global::System.GC.KeepAlive (registrationChannel);
				global::System.GC.KeepAlive (listener);
			}
		}
	}

	[global::Android.Runtime.Register ("com/twilio/voice/Voice", DoNotGenerateAcw=true)]
	internal partial class VoiceInvoker : Voice {
		/// <summary>
		/// Concrete subclass of the abstract Voice so that a Java Voice object can be wrapped in a
		/// managed instance; the constructor only forwards the handle and ownership to Voice.
		/// </summary>
		public VoiceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Separate member table keyed to VoiceInvoker's managed type. ThresholdClass is not
		/// overridden here, so the inherited property still reads Voice's _members for the class
		/// handle.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Voice", typeof (VoiceInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
