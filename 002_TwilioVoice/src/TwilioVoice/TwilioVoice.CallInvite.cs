/*
 * Wraps a Java call-invite object and exposes its call SID, its custom parameters and the accept
 * and reject actions. Each member calls the Java method virtually through the type's static member
 * table, using an id made of the method name and its JNI signature. Returned local references go
 * to a managed string, dictionary or Call wrapper that takes ownership of them. Object arguments
 * are passed by raw handle and kept alive until the call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='CallInvite']"
	[global::Android.Runtime.Register ("com/twilio/voice/CallInvite", DoNotGenerateAcw=true)]
	public partial class CallInvite : global::Java.Lang.Object, global::Android.OS.IParcelable {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/CallInvite", typeof (CallInvite));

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

		protected CallInvite (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public virtual unsafe string CallSid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='CallInvite']/method[@name='getCallSid' and count(parameter)=0]"
			[Register ("getCallSid", "()Ljava/lang/String;", "")]
			get {
				// The id is the Java method name and its JNI signature joined by a dot; it has to
				// match the Java method exactly for the lookup to succeed.
				const string __id = "getCallSid.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets GetString free the returned local reference after
					// reading it; a null Java string comes back as null.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public virtual unsafe global::System.Collections.Generic.IDictionary<string, string> CustomParameters {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='CallInvite']/method[@name='getCustomParameters' and count(parameter)=0]"
			[Register ("getCustomParameters", "()Ljava/util/Map;", "")]
			get {
				const string __id = "getCustomParameters.()Ljava/util/Map;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Turns the returned Java Map into an IDictionary<string, string>, taking
					// ownership of the local reference.
					return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='CallInvite']/method[@name='accept' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.twilio.voice.Call.Listener']]"
		[Register ("accept", "(Landroid/content/Context;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;", "")]
		public virtual unsafe global::TwilioVoice.Call Accept (global::Android.Content.Context context, global::TwilioVoice.Call.IListener listener)
		{
			const string __id = "accept.(Landroid/content/Context;Lcom/twilio/voice/Call$Listener;)Lcom/twilio/voice/Call;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null context or listener goes to Java as a null reference instead of being
				// rejected here, so the Java method decides what happens.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned Call reference is wrapped with TransferLocalRef, so the managed
				// Call owns it.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// KeepAlive keeps context and listener, and so their Java peers, from being
				// collected while JNI still uses their raw handles.
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (listener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='CallInvite']/method[@name='reject' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("reject", "(Landroid/content/Context;)V", "")]
		public virtual unsafe void Reject (global::Android.Content.Context context)
		{
			const string __id = "reject.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Reject passes its argument the same way Accept does but returns nothing; any
				// Java exception surfaces to the caller.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}
	}
}
