/*
 * Wraps the Java VoiceException class as a managed exception derived from Java.Lang.Exception,
 * exposing its error code and explanation. Both properties call the Java getters through JNI with
 * virtual dispatch on this instance, so an override in a Java subclass is the one that runs.
 * Neither value is cached on the C# side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='VoiceException']"
	[global::Android.Runtime.Register ("com/twilio/voice/VoiceException", DoNotGenerateAcw=true)]
	public partial class VoiceException : global::Java.Lang.Exception {
		/// <summary>
		/// Member table resolved against the Java class name; both properties below look up their
		/// method ids through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/VoiceException", typeof (VoiceException));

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
		/// Only a protected constructor exists, so managed code cannot create this exception
		/// directly except through a subclass; it wraps an existing Java handle according to
		/// transfer.
		/// </summary>
		protected VoiceException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public virtual unsafe int ErrorCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='VoiceException']/method[@name='getErrorCode' and count(parameter)=0]"
			[Register ("getErrorCode", "()I", "")]
			get {
				const string __id = "getErrorCode.()I";
				try {
					// Returns the Java int unchanged; each read makes a new JNI call.
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		public virtual unsafe string Explanation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='VoiceException']/method[@name='getExplanation' and count(parameter)=0]"
			[Register ("getExplanation", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getExplanation.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Converts the returned Java string into a .NET string; TransferLocalRef lets
					// GetString release the local reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
	}
}
