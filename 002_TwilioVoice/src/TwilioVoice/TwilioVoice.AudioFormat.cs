/*
 * Gives Java AudioFormat objects a managed peer type. Its single static member table, keyed by the
 * JNI class name and the managed type, supplies both the base-class overrides and class_ref. The
 * protected constructor wraps a reference that Java already holds and creates nothing on the Java
 * side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioFormat']"
	[global::Android.Runtime.Register ("com/twilio/voice/AudioFormat", DoNotGenerateAcw=true)]
	public partial class AudioFormat : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/AudioFormat", typeof (AudioFormat));

		/// <summary>
		/// Exposes the JNI class handle to the rest of the assembly; the value comes from the
		/// member table and needs no instance.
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

		protected AudioFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
