/*
 * Exposes the Java IceServer class to managed code: three string properties map directly onto the
 * Java object's password, serverUrl and username fields. Two constructors create the Java object
 * from a URL alone or from URL, username and password. Every property get reads the field and
 * converts the returned local reference into a .NET string. Every set creates a temporary Java
 * string, stores it in the field and deletes the local reference in a finally block. Field and
 * constructor lookups go through the shared _members table, keyed by name and JNI signature.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/IceServer", DoNotGenerateAcw=true)]
	public class IceServer : global::Java.Lang.Object {

		[global::Android.Runtime.Register ("password")]
		public string Password {
			// Reads the Java field directly rather than calling a getter; the id string names the
			// field and its type, so both must match the Java class for the lookup to succeed.
			get {
				const string __id = "password.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "password.Ljava/lang/String;";
				// The local string reference is only needed until SetValue stores it; deleting it
				// afterwards leaves the field's value intact, because the field holds its own
				// reference to the string.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("serverUrl")]
		public string ServerUrl {
			get {
				const string __id = "serverUrl.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "serverUrl.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		[global::Android.Runtime.Register ("username")]
		public string Username {
			get {
				const string __id = "username.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "username.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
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

		protected IceServer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe IceServer (string serverUrl) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached on entry, construction returns early without
			// creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// native_serverUrl is a local reference owned here and deleted in the outer finally
			// once construction has finished or thrown.
			IntPtr native_serverUrl = JNIEnv.NewString (serverUrl);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_serverUrl);
				const string __id = "(Ljava/lang/String;)V";
				try {
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
				}
			} finally {
				JNIEnv.DeleteLocalRef (native_serverUrl);
			}
		}

		[Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe IceServer (string serverUrl, string username, string password) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// All three strings are converted before the try, and the outer finally deletes each
			// local reference after the constructor call, whether it succeeded or threw.
			IntPtr native_serverUrl = JNIEnv.NewString (serverUrl);
			IntPtr native_username = JNIEnv.NewString (username);
			IntPtr native_password = JNIEnv.NewString (password);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_serverUrl);
				__args [1] = new JniArgumentValue (native_username);
				__args [2] = new JniArgumentValue (native_password);
				const string __id = "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
				try {
					// SetHandle binds the new Java object to this wrapper between
					// StartCreateInstance and FinishCreateInstance, and the same argument array is
					// passed to both phases.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
				}
			} finally {
				JNIEnv.DeleteLocalRef (native_serverUrl);
				JNIEnv.DeleteLocalRef (native_username);
				JNIEnv.DeleteLocalRef (native_password);
			}
		}

		/// <summary>
		/// Member table for the IceServer class, used by the field accessors and both constructors
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/IceServer", typeof (IceServer));
	}
}
