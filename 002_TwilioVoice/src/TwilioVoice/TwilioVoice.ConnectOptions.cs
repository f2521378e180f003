/*
 * Binds the Java ConnectOptions class and its nested Builder, which together build connect
 * options. A caller makes a Builder from an access token, optionally sets parameters with Params,
 * and then calls Build to get a ConnectOptions wrapper. Builder's string constructor creates the
 * Java object itself, while the protected constructors of both types wrap Java references that
 * already exist. Each type keeps its own static member table under its JNI class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='ConnectOptions']"
	[global::Android.Runtime.Register ("com/twilio/voice/ConnectOptions", DoNotGenerateAcw=true)]
	public partial class ConnectOptions : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='ConnectOptions.Builder']"
		[global::Android.Runtime.Register ("com/twilio/voice/ConnectOptions$Builder", DoNotGenerateAcw=true)]
		public partial class Builder : global::Java.Lang.Object {
			/// <summary>
			/// Keyed by the nested JNI name with $, separate from the outer ConnectOptions table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/ConnectOptions$Builder", typeof (Builder));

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

			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='ConnectOptions.Builder']/constructor[@name='ConnectOptions.Builder' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe Builder (string accessToken) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Constructor ids are the JNI signature alone, with no method name in front.
				const string __id = "(Ljava/lang/String;)V";

				// A nonzero handle means this managed object is already bound to a Java instance,
				// so the constructor returns without making a second one.
				if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
					return;

				// The token becomes a local JNI string owned by this constructor; finally deletes
				// it whether construction succeeds or throws.
				IntPtr native_accessToken = JNIEnv.NewString (accessToken);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_accessToken);
					// StartCreateInstance receives the runtime type of this rather than Builder,
					// so a managed subclass is created with its own class. SetHandle binds the new
					// reference before FinishCreateInstance completes construction on that same
					// instance.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_accessToken);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='ConnectOptions.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/twilio/voice/ConnectOptions;", "")]
			public virtual unsafe global::TwilioVoice.ConnectOptions Build ()
			{
				const string __id = "build.()Lcom/twilio/voice/ConnectOptions;";
				try {
					// null stands for "no arguments". The returned ConnectOptions local reference
					// is wrapped and owned by the result.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='ConnectOptions.Builder']/method[@name='params' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
			[Register ("params", "(Ljava/util/Map;)Lcom/twilio/voice/ConnectOptions$Builder;", "")]
			public virtual unsafe global::TwilioVoice.ConnectOptions.Builder Params (global::System.Collections.Generic.IDictionary<string, string> @params)
			{
				const string __id = "params.(Ljava/util/Map;)Lcom/twilio/voice/ConnectOptions$Builder;";
				// The dictionary is turned into a local Java Map reference. It is deleted in
				// finally after the call, and KeepAlive holds the managed dictionary until then.
				IntPtr native__params = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (@params);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native__params);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// The Builder that Java returns is wrapped and handed back, which lets callers
					// chain Params with Build.
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.ConnectOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native__params);
					global::System.GC.KeepAlive (@params);
				}
			}
		}

		/// <summary>
		/// The outer class's table, keyed by "com/twilio/voice/ConnectOptions" and distinct from
		/// Builder's.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/ConnectOptions", typeof (ConnectOptions));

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
		/// Wraps a Java reference such as the one Build returns.
		/// </summary>
		protected ConnectOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
