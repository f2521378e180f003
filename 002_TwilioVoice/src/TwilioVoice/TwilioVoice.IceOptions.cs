/*
 * Wraps the Java IceOptions class and its nested Builder so managed code can assemble and read ICE
 * settings: a set of IceServer entries and an IceTransportPolicy. The usual path is new Builder(),
 * then IceServers(...) and IceTransportPolicy(...), each returning a Builder, then Build() to get
 * an IceOptions whose properties read the values back from Java. Each managed call resolves its
 * Java method through the shared _members table by name and signature string. The static n_
 * methods, reached through their cached delegates, let Java call into managed overrides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/IceOptions", DoNotGenerateAcw=true)]
	public class IceOptions : global::Java.Lang.Object {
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
		/// Used when wrapping an existing Java object; transfer states whether this wrapper takes
		/// over the reference it is given.
		/// </summary>
		protected IceOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_getIceServers;
		/// <summary>
		/// Creates the delegate for n_GetIceServers on the first request and returns the cached one
		/// afterwards.
		/// </summary>
		static Delegate GetGetIceServersHandler ()
		{
			if (cb_getIceServers == null)
				cb_getIceServers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIceServers);
			return cb_getIceServers;
		}

		/// <summary>
		/// Called from Java: reads the managed IceServers property, which a subclass may override,
		/// and converts the collection into a new local Java Set handle for the caller.
		/// </summary>
		static IntPtr n_GetIceServers (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.IceOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaSet<IceServer>.ToLocalJniHandle (__this.IceServers);
		}

		/// <summary>
		/// The getter invokes getIceServers virtually on the Java object and takes over the
		/// returned local reference, wrapping it in a JavaSet of IceServer.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<IceServer> IceServers {
			[Register ("getIceServers", "()Ljava/util/Set;", "GetGetIceServersHandler")]
			get {
				const string __id = "getIceServers.()Ljava/util/Set;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaSet<global::TwilioVoice.IceServer>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getIceTransportPolicy;
		static Delegate GetGetIceTransportPolicyHandler ()
		{
			if (cb_getIceTransportPolicy == null)
				cb_getIceTransportPolicy = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIceTransportPolicy);
			return cb_getIceTransportPolicy;
		}

		static IntPtr n_GetIceTransportPolicy (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.IceOptions __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle produces a fresh local reference that is handed back to Java as the
			// method's result.
			return JNIEnv.ToLocalJniHandle (__this.IceTransportPolicy);
		}

		public virtual unsafe global::TwilioVoice.IceTransportPolicy IceTransportPolicy {
			[Register ("getIceTransportPolicy", "()Lcom/twilio/voice/IceTransportPolicy;", "GetGetIceTransportPolicyHandler")]
			get {
				const string __id = "getIceTransportPolicy.()Lcom/twilio/voice/IceTransportPolicy;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives the returned local reference to the wrapper, so no
				// separate DeleteLocalRef is needed here.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceTransportPolicy> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared by the members above: maps method names and signatures to Java IDs for the
		/// IceOptions class and supplies the peer type for ThresholdClass and ThresholdType.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/IceOptions", typeof (IceOptions));

		/// <summary>
		/// Managed view of the nested Java builder; each setter forwards to Java and returns the
		/// Builder the Java method returns, which allows chained calls before Build.
		/// </summary>
		[global::Android.Runtime.Register ("com/twilio/voice/IceOptions$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {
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

			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// If a Java object is already attached when this runs, the constructor returns
				// without creating another one.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";
				try {
					// SetHandle binds the new Java object to this wrapper before
					// FinishCreateInstance completes construction, so these three steps must keep
					// this order.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance (__id, this, null);
				} finally {
				}
			}

			static Delegate cb_build;
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
				return cb_build;
			}

			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::TwilioVoice.IceOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}

			/// <summary>
			/// Asks the Java builder for its IceOptions and wraps the returned local reference,
			/// taking ownership of it.
			/// </summary>
			[Register ("build", "()Lcom/twilio/voice/IceOptions;", "GetBuildHandler")]
			public virtual unsafe global::TwilioVoice.IceOptions Build ()
			{
				const string __id = "build.()Lcom/twilio/voice/IceOptions;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_iceServers_Ljava_util_Set_;
			static Delegate GetIceServers_Ljava_util_Set_Handler ()
			{
				if (cb_iceServers_Ljava_util_Set_ == null)
					cb_iceServers_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_IceServers_Ljava_util_Set_);
				return cb_iceServers_Ljava_util_Set_;
			}

			static IntPtr n_IceServers_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_iceServers)
			{
				global::TwilioVoice.IceOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// Java owns native_iceServers here, so the set is wrapped with DoNotTransfer and
				// is not released by the wrapper.
				global::System.Collections.Generic.ICollection<IceServer> iceServers = global::Android.Runtime.JavaSet<global::TwilioVoice.IceServer>.FromJniHandle (native_iceServers, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.IceServers (iceServers));
			}

			[Register ("iceServers", "(Ljava/util/Set;)Lcom/twilio/voice/IceOptions$Builder;", "GetIceServers_Ljava_util_Set_Handler")]
			public virtual unsafe global::TwilioVoice.IceOptions.Builder IceServers (global::System.Collections.Generic.ICollection<global::TwilioVoice.IceServer> iceServers)
			{
				const string __id = "iceServers.(Ljava/util/Set;)Lcom/twilio/voice/IceOptions$Builder;";
				// Converts the managed collection into a Java Set local reference before the call;
				// the finally block deletes it even if the Java call throws.
				IntPtr native_iceServers = global::Android.Runtime.JavaSet<global::TwilioVoice.IceServer>.ToLocalJniHandle (iceServers);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_iceServers);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_iceServers);
					// Keeps the managed collection reachable until the Java call has returned, so
					// it cannot be collected while its converted handle is in use.
					GC.KeepAlive (iceServers);
				}
			}

			static Delegate cb_iceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_;
			static Delegate GetIceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_Handler ()
			{
				if (cb_iceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_ == null)
					cb_iceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_IceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_);
				return cb_iceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_;
			}

			static IntPtr n_IceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_ (IntPtr jnienv, IntPtr native__this, IntPtr native_iceTransportPolicy)
			{
				global::TwilioVoice.IceOptions.Builder __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::TwilioVoice.IceTransportPolicy iceTransportPolicy = global::Java.Lang.Object.GetObject<global::TwilioVoice.IceTransportPolicy> (native_iceTransportPolicy, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.IceTransportPolicy (iceTransportPolicy));
			}

			[Register ("iceTransportPolicy", "(Lcom/twilio/voice/IceTransportPolicy;)Lcom/twilio/voice/IceOptions$Builder;", "GetIceTransportPolicy_Lcom_twilio_voice_IceTransportPolicy_Handler")]
			public virtual unsafe global::TwilioVoice.IceOptions.Builder IceTransportPolicy (global::TwilioVoice.IceTransportPolicy iceTransportPolicy)
			{
				const string __id = "iceTransportPolicy.(Lcom/twilio/voice/IceTransportPolicy;)Lcom/twilio/voice/IceOptions$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null policy is sent as a null Java reference; the KeepAlive in the finally
					// block holds the wrapper so its handle stays valid during the call.
					__args [0] = new JniArgumentValue (iceTransportPolicy == null ? IntPtr.Zero : ((global::Java.Lang.Object) iceTransportPolicy).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.IceOptions.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (iceTransportPolicy);
				}
			}

			/// <summary>
			/// A separate member table for the nested Java class, so Builder lookups resolve
			/// against IceOptions$Builder rather than IceOptions.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/IceOptions$Builder", typeof (IceOptions.Builder));
		}
	}
}
