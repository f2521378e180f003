/*
 * Binds the Java class "tvo/webrtc/Logging" and its nested enum class Severity to managed peer
 * types, so that Java instances of either can be held as .NET objects. Each type keeps its own
 * static JniPeerMembers, keyed by its JNI class name and its managed type. Each type's overrides
 * hand that table to the Java.Lang.Object base, which uses it to look up and call Java members for
 * the right class. The only constructors shown wrap a Java reference that already exists, so
 * neither type creates Java objects here.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Tvo.Webrtc {

	// Metadata.xml XPath class reference: path="/api/package[@name='tvo.webrtc']/class[@name='Logging']"
	[global::Android.Runtime.Register ("tvo/webrtc/Logging", DoNotGenerateAcw=true)]
	public partial class Logging : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='tvo.webrtc']/class[@name='Logging.Severity']"
		[global::Android.Runtime.Register ("tvo/webrtc/Logging$Severity", DoNotGenerateAcw=true)]
		public sealed partial class Severity : global::Java.Lang.Enum {
			/// <summary>
			/// Severity needs its own table under the nested JNI name with the $ separator; if it
			/// used the outer class's table, lookups would resolve against Logging instead of the
			/// enum.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("tvo/webrtc/Logging$Severity", typeof (Severity));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// ThresholdClass and ThresholdType together tell the base class which Java class
				// and managed type this wrapper stands for when it dispatches calls.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so only this assembly can wrap an enum constant; transfer says whether the
			/// new wrapper takes over the given JNI reference or leaves it with the caller.
			/// </summary>
			internal Severity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}

		/// <summary>
		/// The outer class's table is separate from Severity's and is keyed by
		/// "tvo/webrtc/Logging".
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("tvo/webrtc/Logging", typeof (Logging));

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
		/// Protected, so subclasses and the runtime can wrap an existing Java reference; it does
		/// not create a Java object.
		/// </summary>
		protected Logging (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
