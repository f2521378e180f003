/*
 * Represents the Java IceTransportPolicy enum in managed code, with All and Relay as its constants
 * plus the enum's standard valueOf and values methods. Each constant property reads the Java
 * static field on every access rather than caching it. It then returns the wrapper for that enum
 * object. ValueOf and Values call the enum's static Java methods through the _members table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/IceTransportPolicy", DoNotGenerateAcw=true)]
	public sealed class IceTransportPolicy : global::Java.Lang.Enum {

		[global::Android.Runtime.Register ("ALL")]
		public static global::TwilioVoice.IceTransportPolicy All {
			get {
				const string __id = "ALL.Lcom/twilio/voice/IceTransportPolicy;";
				// A static field read needs no instance, so the lookup goes through StaticFields
				// with only the field id.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceTransportPolicy> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("RELAY")]
		public static global::TwilioVoice.IceTransportPolicy Relay {
			get {
				const string __id = "RELAY.Lcom/twilio/voice/IceTransportPolicy;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceTransportPolicy> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static new IntPtr class_ref {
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so code outside this assembly gets instances only through the static members.
		/// </summary>
		internal IceTransportPolicy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register ("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/IceTransportPolicy;", "")]
		public static unsafe global::TwilioVoice.IceTransportPolicy ValueOf (string name)
		{
			// An unknown name makes the Java valueOf throw, which reaches the caller as an
			// exception after the finally block has deleted the temporary string.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/twilio/voice/IceTransportPolicy;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceTransportPolicy> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		[Register ("values", "()[Lcom/twilio/voice/IceTransportPolicy;", "")]
		public static unsafe global::TwilioVoice.IceTransportPolicy[] Values ()
		{
			const string __id = "values.()[Lcom/twilio/voice/IceTransportPolicy;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray converts the returned Java array into a managed array of IceTransportPolicy
			// wrappers, in the order the Java values method returns them.
			return (global::TwilioVoice.IceTransportPolicy[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::TwilioVoice.IceTransportPolicy));
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/IceTransportPolicy", typeof (IceTransportPolicy));
	}
}
