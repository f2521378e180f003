/*
 * Exposes the Java class com/twilio/voice/Call and its nested types to C# over JNI. Calls from C#
 * into Java go through a static JniPeerMembers object, which looks up each Java member by a
 * "name.signature" string and caches what it finds. Calls from Java into C# overrides go through
 * Get…Handler connector methods: each one caches a delegate around a static n_… method, which
 * finds the managed peer and calls the virtual member. The nested enum wrappers read Java static
 * fields. IListenerInvoker lets C# call a Java-only listener, and IListenerImplementor turns Java
 * listener callbacks into EventHandler calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Android.Runtime;
using Java.Interop;


namespace TwilioVoice
{
	/// <java-name>com/twilio/voice/Call</java-name>
	[global::Android.Runtime.Register ("com/twilio/voice/Call", DoNotGenerateAcw=true)]
	public class Call : global::TwilioVoice.InternalCall {

		/// <summary>
		/// Returns the JNI class reference that _members holds for com/twilio/voice/Call, the same
		/// handle ThresholdClass returns. The reference belongs to _members and is not a new one,
		/// so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the single static _members object, so every Call instance shares one cache of
		/// resolved Java method IDs instead of each wrapper looking them up again.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Each nested wrapper type overrides this with its own members object, so a lookup
			// keyed on a "name.signature" string always searches the Java class the wrapper binds.
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members. Together they name the Java
		/// class and the managed type that this level of the hierarchy binds, which the runtime
		/// uses when it decides how to dispatch calls.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java Call object. The transfer value says whether the wrapper takes
		/// over the given reference or only borrows it. The constructor is protected and there is
		/// no public one, so managed code never creates a Call directly; instances come from
		/// handles that Java hands over.
		/// </summary>
		protected Call (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Holds the delegate for the getCallQualityWarnings callback. It is static, so all Call
		/// objects share one instance, and it keeps that delegate reachable for as long as Java may
		/// call through the native pointer registered for it.
		/// </summary>
		static Delegate cb_getCallQualityWarnings;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on CallQualityWarnings names this method as its connector. When a
		/// C# subclass of Call that overrides the property is registered with Java, the runtime
		/// calls this method to get the native callback. JNINativeWrapper.CreateDelegate wraps
		/// n_GetCallQualityWarnings so that a managed exception goes through the runtime's
		/// exception handling instead of unwinding through native frames.
		/// </summary>
		static Delegate GetGetCallQualityWarningsHandler ()
		{
			if (cb_getCallQualityWarnings == null)
				cb_getCallQualityWarnings = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCallQualityWarnings);
			return cb_getCallQualityWarnings;
		}

		/// <summary>
		/// Java enters here when it calls getCallQualityWarnings on an object whose managed peer is
		/// a Call subclass. native__this is borrowed from the JNI frame, hence DoNotTransfer.
		/// Because the virtual property is called, a C# override supplies the answer. The managed
		/// collection is then turned into a local Java Set reference that becomes Java's return
		/// value.
		/// </summary>
		static IntPtr n_GetCallQualityWarnings (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaSet<global::TwilioVoice.Call.CallQualityWarning>.ToLocalJniHandle (__this.CallQualityWarnings);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java getCallQualityWarnings and wraps the result in a
		/// JavaSet&lt;CallQualityWarning&gt;. That wrapper is backed by the Java Set object rather
		/// than being a managed copy, so reading it goes through JNI. TransferLocalRef hands the
		/// returned local reference over to the wrapper, so nothing is left to delete here.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> CallQualityWarnings {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='getCallQualityWarnings' and count(parameter)=0]"
			[Register ("getCallQualityWarnings", "()Ljava/util/Set;", "GetGetCallQualityWarningsHandler")]
			get {
				// The id is the Java method name and its JNI signature joined by a dot. _members
				// resolves and caches the method by this exact string. If either part does not
				// match the Java class, the failure shows up only when the call runs.
				const string __id = "getCallQualityWarnings.()Ljava/util/Set;";
				// For an object whose runtime type is exactly Call, InvokeVirtualObjectMethod
				// dispatches virtually. For a C# subclass it calls Call's Java implementation
				// non-virtually, so an override that calls base does not come back into itself
				// through Java.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaSet<global::TwilioVoice.Call.CallQualityWarning>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getFrom;
#pragma warning disable 0169
		static Delegate GetGetFromHandler ()
		{
			if (cb_getFrom == null)
				cb_getFrom = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFrom);
			return cb_getFrom;
		}

		/// <summary>
		/// JNIEnv.NewString turns the managed From value into a new local Java string, which
		/// becomes the return value. JNI releases local references when the native method returns.
		/// </summary>
		static IntPtr n_GetFrom (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.From);
		}
#pragma warning restore 0169

		/// <summary>
		/// JNIEnv.GetString copies the Java string into a managed string. With TransferLocalRef it
		/// also deletes the local reference the call returned. A null Java result comes back as
		/// null.
		/// </summary>
		public virtual unsafe string From {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='getFrom' and count(parameter)=0]"
			[Register ("getFrom", "()Ljava/lang/String;", "GetGetFromHandler")]
			get {
				const string __id = "getFrom.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_isMuted;
#pragma warning disable 0169
		/// <summary>
		/// Connector for isMuted. Like every handler here, it builds the delegate on the first
		/// request and returns the cached one after that.
		/// </summary>
		static Delegate GetIsMutedHandler ()
		{
			if (cb_isMuted == null)
				cb_isMuted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsMuted);
			return cb_isMuted;
		}

		/// <summary>
		/// The boolean comes straight back from the managed property. No reference is created or
		/// released, because a primitive crosses JNI by value.
		/// </summary>
		static bool n_IsMuted (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsMuted;
		}
#pragma warning restore 0169

		/// <summary>
		/// This is an override, so the base type declares IsMuted. A call through either type
		/// reaches Java isMuted by way of _members. InvokeVirtualBooleanMethod returns the JNI
		/// boolean as a C# bool.
		/// </summary>
		public override unsafe bool IsMuted {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='isMuted' and count(parameter)=0]"
			[Register ("isMuted", "()Z", "GetIsMutedHandler")]
			get {
				const string __id = "isMuted.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_isOnHold;
#pragma warning disable 0169
		static Delegate GetIsOnHoldHandler ()
		{
			if (cb_isOnHold == null)
				cb_isOnHold = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsOnHold);
			return cb_isOnHold;
		}

		/// <summary>
		/// Java enters here for isOnHold on a managed subclass and gets whatever the C# IsOnHold
		/// property, overridden or not, returns.
		/// </summary>
		static bool n_IsOnHold (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsOnHold;
		}
#pragma warning restore 0169

		/// <summary>
		/// IsOnHold is virtual instead of an override, so it exists only from Call downward. Each
		/// read is a fresh JNI call, so the value reflects the Java object's state at that moment.
		/// </summary>
		public virtual unsafe bool IsOnHold {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='isOnHold' and count(parameter)=0]"
			[Register ("isOnHold", "()Z", "GetIsOnHoldHandler")]
			get {
				const string __id = "isOnHold.()Z";
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}

		static Delegate cb_getSid;
#pragma warning disable 0169
		static Delegate GetGetSidHandler ()
		{
			if (cb_getSid == null)
				cb_getSid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSid);
			return cb_getSid;
		}

		/// <summary>
		/// Returns the managed Sid to Java as a new local string. A null Sid becomes a null Java
		/// string reference.
		/// </summary>
		static IntPtr n_GetSid (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Sid);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads getSid from Java. Like From and To, the string is copied and the returned local
		/// reference is released at once.
		/// </summary>
		public override unsafe string Sid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='getSid' and count(parameter)=0]"
			[Register ("getSid", "()Ljava/lang/String;", "GetGetSidHandler")]
			get {
				const string __id = "getSid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTo;
#pragma warning disable 0169
		static Delegate GetGetToHandler ()
		{
			if (cb_getTo == null)
				cb_getTo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTo);
			return cb_getTo;
		}

		/// <summary>
		/// Java entry point for getTo when the object's managed peer overrides To.
		/// </summary>
		static IntPtr n_GetTo (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.To);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads getTo from Java each time and copies the result into a new managed string.
		/// </summary>
		public virtual unsafe string To {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='getTo' and count(parameter)=0]"
			[Register ("getTo", "()Ljava/lang/String;", "GetGetToHandler")]
			get {
				const string __id = "getTo.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_disconnect;
#pragma warning disable 0169
		static Delegate GetDisconnectHandler ()
		{
			if (cb_disconnect == null)
				cb_disconnect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Disconnect);
			return cb_disconnect;
		}

		/// <summary>
		/// Java entry for disconnect on a managed subclass. It looks up the managed peer and runs
		/// its Disconnect, which may be an override.
		/// </summary>
		static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Disconnect ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='disconnect' and count(parameter)=0]"
		[Register ("disconnect", "()V", "GetDisconnectHandler")]
		public override unsafe void Disconnect ()
		{
			// Disconnect takes no arguments, so a null argument pointer is passed. This overrides
			// the base type's Disconnect.
			const string __id = "disconnect.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_getState;
#pragma warning disable 0169
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetState);
			return cb_getState;
		}

		/// <summary>
		/// ToLocalJniHandle gives a new local reference to the Java enum object behind the returned
		/// State, and Java takes that reference over as the return value.
		/// </summary>
		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.GetState ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='getState' and count(parameter)=0]"
		[Register ("getState", "()Lcom/twilio/voice/Call$State;", "GetGetStateHandler")]
		public override unsafe global::TwilioVoice.Call.State GetState ()
		{
			// Asks Java for the current state and wraps the returned enum object. The
			// null-forgiving operator assumes Java never returns null here, so a null result would
			// reach callers as a null State despite the non-nullable type.
			const string __id = "getState.()Lcom/twilio/voice/Call$State;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
			}
		}

		static Delegate cb_getStats_Lcom_twilio_voice_StatsListener_;
#pragma warning disable 0169
		static Delegate GetGetStats_Lcom_twilio_voice_StatsListener_Handler ()
		{
			if (cb_getStats_Lcom_twilio_voice_StatsListener_ == null)
				cb_getStats_Lcom_twilio_voice_StatsListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_GetStats_Lcom_twilio_voice_StatsListener_);
			return cb_getStats_Lcom_twilio_voice_StatsListener_;
		}

		/// <summary>
		/// The listener argument may be null. GetObject then yields null, and the managed GetStats
		/// sees null as well.
		/// </summary>
		static void n_GetStats_Lcom_twilio_voice_StatsListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_statsListener)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.IStatsListener? statsListener = global::Java.Lang.Object.GetObject<global::TwilioVoice.IStatsListener> (native_statsListener, JniHandleOwnership.DoNotTransfer);
			__this.GetStats (statsListener);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='getStats' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.StatsListener']]"
		[Register ("getStats", "(Lcom/twilio/voice/StatsListener;)V", "GetGetStats_Lcom_twilio_voice_StatsListener_Handler")]
		public virtual unsafe void GetStats (global::TwilioVoice.IStatsListener? statsListener)
		{
			// The one-slot argument array lives on the stack for this call only. The listener is
			// cast to Java.Lang.Object to reach its JNI handle, so an IStatsListener that does not
			// derive from Java.Lang.Object throws InvalidCastException. A null listener becomes a
			// Java null.
			const string __id = "getStats.(Lcom/twilio/voice/StatsListener;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((statsListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) statsListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener wrapper reachable until the Java call has returned. If the
				// wrapper were finalized mid-call, the handle just passed could be released while
				// Java still uses it.
				GC.KeepAlive (statsListener);
			}
		}

		static Delegate cb_hold_Z;
#pragma warning disable 0169
		static Delegate GetHold_ZHandler ()
		{
			if (cb_hold_Z == null)
				cb_hold_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Hold_Z);
			return cb_hold_Z;
		}

		/// <summary>
		/// JNI hands over the boolean by value, so it is passed to Hold without any conversion.
		/// </summary>
		static void n_Hold_Z (IntPtr jnienv, IntPtr native__this, bool hold)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Hold (hold);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='hold' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("hold", "(Z)V", "GetHold_ZHandler")]
		public virtual unsafe void Hold (bool hold)
		{
			// Passes the flag as the single Java boolean argument of hold(Z)V. The state change
			// itself happens in Java, and IsOnHold reads it back from there.
			const string __id = "hold.(Z)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (hold);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_mute_Z;
#pragma warning disable 0169
		static Delegate GetMute_ZHandler ()
		{
			if (cb_mute_Z == null)
				cb_mute_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_Mute_Z);
			return cb_mute_Z;
		}

		/// <summary>
		/// Java entry for mute on a managed subclass; the flag is forwarded as received.
		/// </summary>
		static void n_Mute_Z (IntPtr jnienv, IntPtr native__this, bool mute)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Mute (mute);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='mute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("mute", "(Z)V", "GetMute_ZHandler")]
		public override unsafe void Mute (bool mute)
		{
			// Overrides the base Mute and forwards the flag to Java mute(Z)V. IsMuted reads the
			// resulting state back from Java.
			const string __id = "mute.(Z)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (mute);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate cb_onError_Lcom_twilio_voice_VoiceException_;
#pragma warning disable 0169
		static Delegate GetOnError_Lcom_twilio_voice_VoiceException_Handler ()
		{
			if (cb_onError_Lcom_twilio_voice_VoiceException_ == null)
				cb_onError_Lcom_twilio_voice_VoiceException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_twilio_voice_VoiceException_);
			return cb_onError_Lcom_twilio_voice_VoiceException_;
		}

		/// <summary>
		/// The exception arrives as a borrowed Java reference and is wrapped as a managed
		/// VoiceException, or as null when Java passed null.
		/// </summary>
		static void n_OnError_Lcom_twilio_voice_VoiceException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_voiceException)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.VoiceException? voiceException = global::Java.Lang.Object.GetObject<global::TwilioVoice.VoiceException> (native_voiceException, JniHandleOwnership.DoNotTransfer);
			__this.OnError (voiceException);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.VoiceException']]"
		[Register ("onError", "(Lcom/twilio/voice/VoiceException;)V", "GetOnError_Lcom_twilio_voice_VoiceException_Handler")]
		public override unsafe void OnError (global::TwilioVoice.VoiceException? voiceException)
		{
			// VoiceException is passed to Java through its Throwable handle, and null becomes a
			// Java null. This overrides a base member, so the base type declares OnError.
			const string __id = "onError.(Lcom/twilio/voice/VoiceException;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((voiceException == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) voiceException).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the exception wrapper, and with it its JNI handle, alive until Java has
				// finished with the argument.
				GC.KeepAlive (voiceException);
			}
		}

		static Delegate cb_postFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_;
#pragma warning disable 0169
		static Delegate GetPostFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_Handler ()
		{
			if (cb_postFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_ == null)
				cb_postFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_PostFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_);
			return cb_postFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_;
		}

		/// <summary>
		/// Wraps both enum arguments from borrowed references. Either one may be null, in which
		/// case the managed PostFeedback receives null in that position.
		/// </summary>
		static void n_PostFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_ (IntPtr jnienv, IntPtr native__this, IntPtr native_score, IntPtr native_issue)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.Call.Score? score = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (native_score, JniHandleOwnership.DoNotTransfer);
			global::TwilioVoice.Call.Issue? issue = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (native_issue, JniHandleOwnership.DoNotTransfer);
			__this.PostFeedback (score, issue);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='postFeedback' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.Call.Score'] and parameter[2][@type='com.twilio.voice.Call.Issue']]"
		[Register ("postFeedback", "(Lcom/twilio/voice/Call$Score;Lcom/twilio/voice/Call$Issue;)V", "GetPostFeedback_Lcom_twilio_voice_Call_Score_Lcom_twilio_voice_Call_Issue_Handler")]
		public virtual unsafe void PostFeedback (global::TwilioVoice.Call.Score? score, global::TwilioVoice.Call.Issue? issue)
		{
			// The two slots must follow the Java signature order: Score first, then Issue. A null
			// value in either slot becomes a Java null, for example PostFeedback(Score.Five, null)
			// sends FIVE and a null issue.
			const string __id = "postFeedback.(Lcom/twilio/voice/Call$Score;Lcom/twilio/voice/Call$Issue;)V";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((score == null) ? IntPtr.Zero : ((global::Java.Lang.Object) score).Handle);
				__args [1] = new JniArgumentValue ((issue == null) ? IntPtr.Zero : ((global::Java.Lang.Object) issue).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both wrappers are kept alive past the Java call, so neither handle can be
				// released while Java still reads its argument.
				GC.KeepAlive (score);
				GC.KeepAlive (issue);
			}
		}

		static Delegate cb_sendDigits_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSendDigits_Ljava_lang_String_Handler ()
		{
			if (cb_sendDigits_Ljava_lang_String_ == null)
				cb_sendDigits_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SendDigits_Ljava_lang_String_);
			return cb_sendDigits_Ljava_lang_String_;
		}

		/// <summary>
		/// The digits arrive as a borrowed Java string. GetString with DoNotTransfer copies them
		/// without deleting Java's reference, which the JNI frame owns.
		/// </summary>
		static void n_SendDigits_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_digits)
		{
			global::TwilioVoice.Call __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? digits = global::Android.Runtime.JNIEnv.GetString (native_digits, JniHandleOwnership.DoNotTransfer);
			__this.SendDigits (digits);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/method[@name='sendDigits' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("sendDigits", "(Ljava/lang/String;)V", "GetSendDigits_Ljava_lang_String_Handler")]
		public override unsafe void SendDigits (string? digits)
		{
			// Overrides the base SendDigits. The managed string is turned into a new local Java
			// string before the call, and that reference belongs to this method.
			const string __id = "sendDigits.(Ljava/lang/String;)V";
			IntPtr native_digits = JNIEnv.NewString (digits);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_digits);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes the local string reference in the finally block, so it is released even
				// when the Java call throws. Otherwise repeated calls from a long-lived thread
				// would pile up local references.
				JNIEnv.DeleteLocalRef (native_digits);
			}
		}

		/// <summary>
		/// The one members object for Call. It pairs the Java class name with the managed type,
		/// resolves each "name.signature" id on first use and keeps the result. C# initializes it
		/// before it is first read, so its place at the end of the class does not matter.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/twilio/voice/Call", typeof (global::TwilioVoice.Call));
		/// <java-name>com/twilio/voice/Call$CallQualityWarning</java-name>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$CallQualityWarning", DoNotGenerateAcw=true)]
		public sealed class CallQualityWarning : global::Java.Lang.Enum {

			/// <summary>
			/// CallQualityWarning wraps the Java enum Call$CallQualityWarning. It has its own
			/// members object, so its static field and method lookups go to that Java class rather
			/// than to Call.
			/// </summary>
			static readonly JniPeerMembers _members_com_twilio_voice_Call_CallQualityWarning =  new XAPeerMembers ("com/twilio/voice/Call$CallQualityWarning", typeof (global::TwilioVoice.Call.CallQualityWarning));
			/// <summary>
			/// Each constant getter reads the Java static field again on every access and wraps the
			/// returned object. Callers that use a constant in a loop can keep it in a local
			/// variable to avoid repeated JNI round trips.
			/// </summary>
			[global::Android.Runtime.Register ("WARN_CONSTANT_AUDIO_IN_LEVEL")]
			public static global::TwilioVoice.Call.CallQualityWarning WarnConstantAudioInLevel {
				get {
					const string __id = "WARN_CONSTANT_AUDIO_IN_LEVEL.Lcom/twilio/voice/Call$CallQualityWarning;";
					var __ret = _members_com_twilio_voice_Call_CallQualityWarning.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("WARN_HIGH_JITTER")]
			public static global::TwilioVoice.Call.CallQualityWarning WarnHighJitter {
				get {
					const string __id = "WARN_HIGH_JITTER.Lcom/twilio/voice/Call$CallQualityWarning;";
					var __ret = _members_com_twilio_voice_Call_CallQualityWarning.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("WARN_HIGH_PACKET_LOSS")]
			public static global::TwilioVoice.Call.CallQualityWarning WarnHighPacketLoss {
				get {
					const string __id = "WARN_HIGH_PACKET_LOSS.Lcom/twilio/voice/Call$CallQualityWarning;";
					var __ret = _members_com_twilio_voice_Call_CallQualityWarning.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("WARN_HIGH_RTT")]
			public static global::TwilioVoice.Call.CallQualityWarning WarnHighRtt {
				get {
					const string __id = "WARN_HIGH_RTT.Lcom/twilio/voice/Call$CallQualityWarning;";
					var __ret = _members_com_twilio_voice_Call_CallQualityWarning.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("WARN_LOW_MOS")]
			public static global::TwilioVoice.Call.CallQualityWarning WarnLowMos {
				get {
					const string __id = "WARN_LOW_MOS.Lcom/twilio/voice/Call$CallQualityWarning;";
					var __ret = _members_com_twilio_voice_Call_CallQualityWarning.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// The new modifier hides the class_ref that Java.Lang.Enum would otherwise supply, so
			/// code inside this type gets this enum's own class reference.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members_com_twilio_voice_Call_CallQualityWarning.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Points member lookups for this wrapper at the CallQualityWarning members object,
				// not at Call's.
				get { return _members_com_twilio_voice_Call_CallQualityWarning; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members_com_twilio_voice_Call_CallQualityWarning.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members_com_twilio_voice_Call_CallQualityWarning.ManagedPeerType; }
			}

			/// <summary>
			/// The constructor is internal and only wraps an existing handle, so managed code
			/// cannot create new constants; every value comes from Java.
			/// </summary>
			internal CallQualityWarning (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			[Register ("fromString", "(Ljava/lang/String;)Lcom/twilio/voice/Call$CallQualityWarning;", "")]
			public static unsafe global::TwilioVoice.Call.CallQualityWarning? FromString (string? warningName)
			{
				// Calls the static Java method fromString with the given name and returns the
				// wrapped result, which may be null. The Java string made for the argument is
				// deleted in the finally block.
				const string __id = "fromString.(Ljava/lang/String;)Lcom/twilio/voice/Call$CallQualityWarning;";
				IntPtr native_warningName = global::Android.Runtime.JNIEnv.NewString (warningName);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_warningName);
					var __rm = _members_com_twilio_voice_Call_CallQualityWarning.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_warningName);
				}
			}

			[Register ("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/Call$CallQualityWarning;", "")]
			public static unsafe global::TwilioVoice.Call.CallQualityWarning? ValueOf (string? name)
			{
				// Calls the enum's Java valueOf, which matches the exact constant name, for
				// example "WARN_HIGH_JITTER". Java's valueOf throws IllegalArgumentException for a
				// name that matches no constant, and that error comes back to the caller as an
				// exception.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/twilio/voice/Call$CallQualityWarning;";
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members_com_twilio_voice_Call_CallQualityWarning.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.CallQualityWarning> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[Register ("values", "()[Lcom/twilio/voice/Call$CallQualityWarning;", "")]
			public static unsafe global::TwilioVoice.Call.CallQualityWarning[] Values ()
			{
				// Java values() returns a new array each time. JNIEnv.GetArray copies it into a
				// managed array of wrappers and, with TransferLocalRef, releases the Java array
				// reference. The order is Java's declaration order, which need not match the order
				// of the properties above.
				const string __id = "values.()[Lcom/twilio/voice/Call$CallQualityWarning;";
				try {
					var __rm = _members_com_twilio_voice_Call_CallQualityWarning.StaticMethods.InvokeObjectMethod (__id, null);
					return (global::TwilioVoice.Call.CallQualityWarning[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::TwilioVoice.Call.CallQualityWarning));
				} finally {
				}
			}

		}

		/// <java-name>com/twilio/voice/Call$Issue</java-name>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$Issue", DoNotGenerateAcw=true)]
		public sealed class Issue : global::Java.Lang.Enum {

			/// <summary>
			/// Issue wraps the Java enum Call$Issue, the kind of problem reported through
			/// PostFeedback. Apart from its constants it offers only ValueOf and Values, with no
			/// FromString.
			/// </summary>
			static readonly JniPeerMembers _members_com_twilio_voice_Call_Issue =  new XAPeerMembers ("com/twilio/voice/Call$Issue", typeof (global::TwilioVoice.Call.Issue));
			/// <summary>
			/// Like every constant here, this performs a static field read through JNI on each
			/// access and returns the wrapped enum object.
			/// </summary>
			[global::Android.Runtime.Register ("AUDIO_LATENCY")]
			public static global::TwilioVoice.Call.Issue AudioLatency {
				get {
					const string __id = "AUDIO_LATENCY.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("CHOPPY_AUDIO")]
			public static global::TwilioVoice.Call.Issue ChoppyAudio {
				get {
					const string __id = "CHOPPY_AUDIO.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("DROPPED_CALL")]
			public static global::TwilioVoice.Call.Issue DroppedCall {
				get {
					const string __id = "DROPPED_CALL.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("ECHO")]
			public static global::TwilioVoice.Call.Issue Echo {
				get {
					const string __id = "ECHO.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("NOISY_CALL")]
			public static global::TwilioVoice.Call.Issue NoisyCall {
				get {
					const string __id = "NOISY_CALL.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Issue and Score each have their own NotReported. They are distinct Java constants of
			/// different types and are not interchangeable.
			/// </summary>
			[global::Android.Runtime.Register ("NOT_REPORTED")]
			public static global::TwilioVoice.Call.Issue NotReported {
				get {
					const string __id = "NOT_REPORTED.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("ONE_WAY_AUDIO")]
			public static global::TwilioVoice.Call.Issue OneWayAudio {
				get {
					const string __id = "ONE_WAY_AUDIO.Lcom/twilio/voice/Call$Issue;";
					var __ret = _members_com_twilio_voice_Call_Issue.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			internal static new IntPtr class_ref {
				get {
					return _members_com_twilio_voice_Call_Issue.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_com_twilio_voice_Call_Issue; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members_com_twilio_voice_Call_Issue.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members_com_twilio_voice_Call_Issue.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so only the runtime creates Issue wrappers, each around a handle Java
			/// already owns.
			/// </summary>
			internal Issue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/Call$Issue;", "")]
			public static unsafe global::TwilioVoice.Call.Issue? ValueOf (string? name)
			{
				// Looks up an Issue by its exact Java constant name; an unknown name makes Java's
				// valueOf throw. The argument's local string is always deleted afterwards.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/twilio/voice/Call$Issue;";
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members_com_twilio_voice_Call_Issue.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Issue> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[Register ("values", "()[Lcom/twilio/voice/Call$Issue;", "")]
			public static unsafe global::TwilioVoice.Call.Issue[] Values ()
			{
				// Returns all Issue constants as a fresh managed array copied from Java's values()
				// result.
				const string __id = "values.()[Lcom/twilio/voice/Call$Issue;";
				try {
					var __rm = _members_com_twilio_voice_Call_Issue.StaticMethods.InvokeObjectMethod (__id, null);
					return (global::TwilioVoice.Call.Issue[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::TwilioVoice.Call.Issue));
				} finally {
				}
			}

		}

		/// <java-name>com/twilio/voice/Call$Listener</java-name>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$Listener", "", "TwilioVoice.Call/IListenerInvoker")]
		public interface IListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onCallQualityWarningsChanged' and count(parameter)=3 and parameter[1][@type='com.twilio.voice.Call'] and parameter[2][@type='java.util.Set&lt;com.twilio.voice.Call.CallQualityWarning&gt;'] and parameter[3][@type='java.util.Set&lt;com.twilio.voice.Call.CallQualityWarning&gt;']]"
			[Register ("onCallQualityWarningsChanged", "(Lcom/twilio/voice/Call;Ljava/util/Set;Ljava/util/Set;)V", "GetOnCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnCallQualityWarningsChanged (global::TwilioVoice.Call? call, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? currentWarnings, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? previousWarnings);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onConnectFailure' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.Call'] and parameter[2][@type='com.twilio.voice.CallException']]"
			[Register ("onConnectFailure", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", "GetOnConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnConnectFailure (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onConnected' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.Call']]"
			[Register ("onConnected", "(Lcom/twilio/voice/Call;)V", "GetOnConnected_Lcom_twilio_voice_Call_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnConnected (global::TwilioVoice.Call? call);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onDisconnected' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.Call'] and parameter[2][@type='com.twilio.voice.CallException']]"
			[Register ("onDisconnected", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", "GetOnDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnDisconnected (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onReconnected' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.Call']]"
			[Register ("onReconnected", "(Lcom/twilio/voice/Call;)V", "GetOnReconnected_Lcom_twilio_voice_Call_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnReconnected (global::TwilioVoice.Call? call);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onReconnecting' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.Call'] and parameter[2][@type='com.twilio.voice.CallException']]"
			[Register ("onReconnecting", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V", "GetOnReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnReconnecting (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='Call']/interface[@name='Listener']/method[@name='onRinging' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.Call']]"
			[Register ("onRinging", "(Lcom/twilio/voice/Call;)V", "GetOnRinging_Lcom_twilio_voice_Call_Handler:TwilioVoice.Call/IListenerInvoker, TwilioVoice.Android")]
			void OnRinging (global::TwilioVoice.Call? call);

		}

		/// <summary>
		/// IListenerInvoker wraps a Java object that implements Call$Listener but has no managed
		/// peer, so C# can call it through IListener. It also holds the connector methods that
		/// IListener's Register attributes point to. Those connectors serve Java calls into C#
		/// classes that implement IListener.
		/// </summary>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$Listener", DoNotGenerateAcw=true)]
		internal class IListenerInvoker : global::Java.Lang.Object, IListener {
			/// <summary>
			/// These members are bound to the Call$Listener interface and are used for
			/// JniPeerMembers and ThresholdType. The actual method calls use IDs resolved against
			/// the concrete class held in the class_ref field.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/Call$Listener", typeof (IListenerInvoker));

			/// <summary>
			/// The interface class reference, used only by Validate to check the type. It is
			/// separate from the instance field class_ref, which holds the object's concrete class.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Inside this type the name class_ref resolves to the instance field, so
				// ThresholdClass reports the wrapped object's concrete Java class rather than the
				// interface.
				get { return class_ref; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns the managed IListener for a handle: an existing peer if one is registered,
			/// otherwise a new wrapper. The transfer value decides who owns the handle afterwards.
			/// </summary>
			public static IListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (handle, transfer);
			}

			/// <summary>
			/// Validate runs inside the base constructor call, so a handle that is not a
			/// Call$Listener is rejected before any wrapper state exists. The InvalidCastException
			/// message names the object's real Java class and the expected interface.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.twilio.voice.Call.Listener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference taken in the constructor and sets the field to
			/// zero. A second Dispose therefore skips the deletion instead of freeing the reference
			/// twice. The base class then releases the object handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// A global reference to the wrapped object's concrete class. The per-instance method
			/// IDs below are resolved against it, and it stays valid until Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The base constructor receives the handle only after Validate has checked it.
			/// </summary>
			public IListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which would become invalid once the
				// current JNI frame ends. The code promotes it to a global reference and deletes
				// the local one at once, so the constructor leaves no local reference behind.
				IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate cb_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_;
#pragma warning disable 0169
			/// <summary>
			/// Connector named by IListener.OnCallQualityWarningsChanged. It builds the delegate
			/// for the native callback once and caches it in the static field above.
			/// </summary>
			static Delegate GetOnCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_Handler ()
			{
				if (cb_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_ == null)
					cb_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_);
				return cb_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_;
			}

			/// <summary>
			/// Java enters here when it notifies a C# IListener implementation. __this is that
			/// implementation. The two Java Sets are wrapped as JavaSet collections with
			/// DoNotTransfer because Java still owns the references it passed, and the call arrives
			/// as a borrowed Call wrapper.
			/// </summary>
			static void n_OnCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call, IntPtr native_currentWarnings, IntPtr native_previousWarnings)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? currentWarnings = global::Android.Runtime.JavaSet<global::TwilioVoice.Call.CallQualityWarning>.FromJniHandle (native_currentWarnings, JniHandleOwnership.DoNotTransfer)!;
				global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? previousWarnings = global::Android.Runtime.JavaSet<global::TwilioVoice.Call.CallQualityWarning>.FromJniHandle (native_previousWarnings, JniHandleOwnership.DoNotTransfer)!;
				__this.OnCallQualityWarningsChanged (call, currentWarnings, previousWarnings);
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the method ID for this one instance. It stays zero until the first call,
			/// which then looks the method up against the object's concrete class.
			/// </summary>
			IntPtr id_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_;
			/// <summary>
			/// Calls the Java listener's onCallQualityWarningsChanged. Each managed collection
			/// becomes a local Java Set reference through ToLocalJniHandle, the three arguments go
			/// in signature order, and both local set references are deleted after the call.
			/// </summary>
			public unsafe void OnCallQualityWarningsChanged (global::TwilioVoice.Call? call, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? currentWarnings, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? previousWarnings)
			{
				if (id_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_ == IntPtr.Zero)
					id_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_ = JNIEnv.GetMethodID (class_ref, "onCallQualityWarningsChanged", "(Lcom/twilio/voice/Call;Ljava/util/Set;Ljava/util/Set;)V");
				IntPtr native_currentWarnings = global::Android.Runtime.JavaSet<global::TwilioVoice.Call.CallQualityWarning>.ToLocalJniHandle (currentWarnings);
				IntPtr native_previousWarnings = global::Android.Runtime.JavaSet<global::TwilioVoice.Call.CallQualityWarning>.ToLocalJniHandle (previousWarnings);
				// The argument slots must line up with the signature: the Call in slot 0, then the
				// current warnings, then the previous warnings. The Call goes over as its own
				// handle, so no temporary reference is created for it.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (call);
				__args [1] = new JValue (native_currentWarnings);
				__args [2] = new JValue (native_previousWarnings);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onCallQualityWarningsChanged_Lcom_twilio_voice_Call_Ljava_util_Set_Ljava_util_Set_, __args);
				JNIEnv.DeleteLocalRef (native_currentWarnings);
				JNIEnv.DeleteLocalRef (native_previousWarnings);
			}

			static Delegate cb_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
#pragma warning disable 0169
			/// <summary>
			/// Connector for onConnectFailure, with the same lazy caching as the other handlers in
			/// this type.
			/// </summary>
			static Delegate GetOnConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler ()
			{
				if (cb_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ == null)
					cb_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_);
				return cb_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
			}

			/// <summary>
			/// Wraps the borrowed Call and CallException references, either of which may be null,
			/// and hands them to the managed implementation.
			/// </summary>
			static void n_OnConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call, IntPtr native_callException)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				global::TwilioVoice.CallException? callException = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallException> (native_callException, JniHandleOwnership.DoNotTransfer);
				__this.OnConnectFailure (call, callException);
			}
#pragma warning restore 0169

			IntPtr id_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
			/// <summary>
			/// Resolves onConnectFailure on the concrete class the first time it is needed. It then
			/// calls the method with the Call and the exception as the two JNI arguments, using
			/// their existing handles, so there is nothing to release afterwards.
			/// </summary>
			public unsafe void OnConnectFailure (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				if (id_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ == IntPtr.Zero)
					id_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ = JNIEnv.GetMethodID (class_ref, "onConnectFailure", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (call);
				__args [1] = new JValue (callException);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnectFailure_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_, __args);
			}

			static Delegate cb_onConnected_Lcom_twilio_voice_Call_;
#pragma warning disable 0169
			static Delegate GetOnConnected_Lcom_twilio_voice_Call_Handler ()
			{
				if (cb_onConnected_Lcom_twilio_voice_Call_ == null)
					cb_onConnected_Lcom_twilio_voice_Call_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnConnected_Lcom_twilio_voice_Call_);
				return cb_onConnected_Lcom_twilio_voice_Call_;
			}

			/// <summary>
			/// Java entry for onConnected on a C# IListener. Only the Call argument needs wrapping.
			/// </summary>
			static void n_OnConnected_Lcom_twilio_voice_Call_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				__this.OnConnected (call);
			}
#pragma warning restore 0169

			IntPtr id_onConnected_Lcom_twilio_voice_Call_;
			/// <summary>
			/// Calls the Java listener's onConnected with the Call's handle. The method ID is
			/// cached per instance after the first lookup.
			/// </summary>
			public unsafe void OnConnected (global::TwilioVoice.Call? call)
			{
				if (id_onConnected_Lcom_twilio_voice_Call_ == IntPtr.Zero)
					id_onConnected_Lcom_twilio_voice_Call_ = JNIEnv.GetMethodID (class_ref, "onConnected", "(Lcom/twilio/voice/Call;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (call);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnected_Lcom_twilio_voice_Call_, __args);
			}

			static Delegate cb_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
#pragma warning disable 0169
			static Delegate GetOnDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler ()
			{
				if (cb_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ == null)
					cb_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_);
				return cb_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
			}

			/// <summary>
			/// Wraps the borrowed Call and the CallException, which may be null, then calls the
			/// managed OnDisconnected.
			/// </summary>
			static void n_OnDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call, IntPtr native_callException)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				global::TwilioVoice.CallException? callException = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallException> (native_callException, JniHandleOwnership.DoNotTransfer);
				__this.OnDisconnected (call, callException);
			}
#pragma warning restore 0169

			IntPtr id_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
			/// <summary>
			/// Calls the Java listener's onDisconnected. Call and exception occupy slots 0 and 1,
			/// matching the signature.
			/// </summary>
			public unsafe void OnDisconnected (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				if (id_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ == IntPtr.Zero)
					id_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ = JNIEnv.GetMethodID (class_ref, "onDisconnected", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (call);
				__args [1] = new JValue (callException);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDisconnected_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_, __args);
			}

			static Delegate cb_onReconnected_Lcom_twilio_voice_Call_;
#pragma warning disable 0169
			static Delegate GetOnReconnected_Lcom_twilio_voice_Call_Handler ()
			{
				if (cb_onReconnected_Lcom_twilio_voice_Call_ == null)
					cb_onReconnected_Lcom_twilio_voice_Call_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnReconnected_Lcom_twilio_voice_Call_);
				return cb_onReconnected_Lcom_twilio_voice_Call_;
			}

			/// <summary>
			/// Java entry for onReconnected on a C# IListener implementation.
			/// </summary>
			static void n_OnReconnected_Lcom_twilio_voice_Call_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				__this.OnReconnected (call);
			}
#pragma warning restore 0169

			IntPtr id_onReconnected_Lcom_twilio_voice_Call_;
			/// <summary>
			/// Calls the Java listener's onReconnected with the Call handle, resolving and caching
			/// the method ID on first use.
			/// </summary>
			public unsafe void OnReconnected (global::TwilioVoice.Call? call)
			{
				if (id_onReconnected_Lcom_twilio_voice_Call_ == IntPtr.Zero)
					id_onReconnected_Lcom_twilio_voice_Call_ = JNIEnv.GetMethodID (class_ref, "onReconnected", "(Lcom/twilio/voice/Call;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (call);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onReconnected_Lcom_twilio_voice_Call_, __args);
			}

			static Delegate cb_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
#pragma warning disable 0169
			static Delegate GetOnReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_Handler ()
			{
				if (cb_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ == null)
					cb_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_);
				return cb_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
			}

			/// <summary>
			/// Wraps the Call and CallException that Java lent to this callback and forwards them
			/// to the managed OnReconnecting.
			/// </summary>
			static void n_OnReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call, IntPtr native_callException)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				global::TwilioVoice.CallException? callException = global::Java.Lang.Object.GetObject<global::TwilioVoice.CallException> (native_callException, JniHandleOwnership.DoNotTransfer);
				__this.OnReconnecting (call, callException);
			}
#pragma warning restore 0169

			IntPtr id_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_;
			/// <summary>
			/// Calls the Java listener's onReconnecting with the Call and exception handles, in
			/// signature order.
			/// </summary>
			public unsafe void OnReconnecting (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				if (id_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ == IntPtr.Zero)
					id_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_ = JNIEnv.GetMethodID (class_ref, "onReconnecting", "(Lcom/twilio/voice/Call;Lcom/twilio/voice/CallException;)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (call);
				__args [1] = new JValue (callException);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onReconnecting_Lcom_twilio_voice_Call_Lcom_twilio_voice_CallException_, __args);
			}

			static Delegate cb_onRinging_Lcom_twilio_voice_Call_;
#pragma warning disable 0169
			static Delegate GetOnRinging_Lcom_twilio_voice_Call_Handler ()
			{
				if (cb_onRinging_Lcom_twilio_voice_Call_ == null)
					cb_onRinging_Lcom_twilio_voice_Call_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRinging_Lcom_twilio_voice_Call_);
				return cb_onRinging_Lcom_twilio_voice_Call_;
			}

			/// <summary>
			/// Java entry for onRinging on a C# IListener implementation.
			/// </summary>
			static void n_OnRinging_Lcom_twilio_voice_Call_ (IntPtr jnienv, IntPtr native__this, IntPtr native_call)
			{
				global::TwilioVoice.Call.IListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::TwilioVoice.Call? call = global::Java.Lang.Object.GetObject<global::TwilioVoice.Call> (native_call, JniHandleOwnership.DoNotTransfer);
				__this.OnRinging (call);
			}
#pragma warning restore 0169

			IntPtr id_onRinging_Lcom_twilio_voice_Call_;
			/// <summary>
			/// Calls the Java listener's onRinging with the Call handle. Like every invoker method
			/// here, it dispatches on the wrapped object's own handle.
			/// </summary>
			public unsafe void OnRinging (global::TwilioVoice.Call? call)
			{
				if (id_onRinging_Lcom_twilio_voice_Call_ == IntPtr.Zero)
					id_onRinging_Lcom_twilio_voice_Call_ = JNIEnv.GetMethodID (class_ref, "onRinging", "(Lcom/twilio/voice/Call;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (call);
				JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onRinging_Lcom_twilio_voice_Call_, __args);
			}

		}

		/// <summary>
		/// Event data for quality-warning changes. The constructor sets the call and the current
		/// and previous warning sets once, and only getters expose them.
		/// </summary>
		public class CallQualityWarningsChangedEventArgs : global::System.EventArgs
		{

			/// <summary>
			/// The two collections are the wrappers built in the callback, not copies.
			/// </summary>
			public CallQualityWarningsChangedEventArgs (global::TwilioVoice.Call? call, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> currentWarnings, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> previousWarnings)
			{
				this.call = call;
				this.currentWarnings = currentWarnings;
				this.previousWarnings = previousWarnings;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
			global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> currentWarnings;
			public global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> CurrentWarnings {
				get { return currentWarnings; }
			}
			global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> previousWarnings;
			public global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning> PreviousWarnings {
				get { return previousWarnings; }
			}
		}

		/// <summary>
		/// Event data for a failed connection: the Call and the CallException Java reported, either
		/// of which may be null.
		/// </summary>
		public class ConnectFailureEventArgs : global::System.EventArgs
		{

			public ConnectFailureEventArgs (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				this.call = call;
				this.callException = callException;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
			global::TwilioVoice.CallException? callException;
			public global::TwilioVoice.CallException? CallException {
				get { return callException; }
			}
		}

		/// <summary>
		/// Event data for a completed connection; it carries only the Call, which may be null.
		/// </summary>
		public class ConnectedEventArgs : global::System.EventArgs
		{

			public ConnectedEventArgs (global::TwilioVoice.Call? call)
			{
				this.call = call;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
		}

		/// <summary>
		/// Event data for a disconnect. CallException may be null, for example when the callback
		/// reports no error.
		/// </summary>
		public class DisconnectedEventArgs : global::System.EventArgs
		{

			public DisconnectedEventArgs (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				this.call = call;
				this.callException = callException;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
			global::TwilioVoice.CallException? callException;
			public global::TwilioVoice.CallException? CallException {
				get { return callException; }
			}
		}

		/// <summary>
		/// Event data for a restored connection; it carries only the Call.
		/// </summary>
		public class ReconnectedEventArgs : global::System.EventArgs
		{

			public ReconnectedEventArgs (global::TwilioVoice.Call? call)
			{
				this.call = call;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
		}

		/// <summary>
		/// Event data for a reconnect attempt: the Call and the CallException passed with it.
		/// </summary>
		public class ReconnectingEventArgs : global::System.EventArgs
		{

			public ReconnectingEventArgs (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				this.call = call;
				this.callException = callException;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
			global::TwilioVoice.CallException? callException;
			public global::TwilioVoice.CallException? CallException {
				get { return callException; }
			}
		}

		/// <summary>
		/// Event data for the ringing callback; it carries only the Call.
		/// </summary>
		public class RingingEventArgs : global::System.EventArgs
		{

			public RingingEventArgs (global::TwilioVoice.Call? call)
			{
				this.call = call;
			}
			global::TwilioVoice.Call? call;
			public global::TwilioVoice.Call? Call {
				get { return call; }
			}
		}

		/// <summary>
		/// IListenerImplementor is a Java listener object backed by a C# class. Java calls each of
		/// its seven Call$Listener methods, and each method raises the matching EventHandler field
		/// with the stored sender. This is how C# handlers attach to listener callbacks without
		/// writing an IListener class.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/twilio/voice/Call_ListenerImplementor")]
		internal sealed class IListenerImplementor : global::Java.Lang.Object, IListener {
			/// <summary>
			/// The object passed as sender to every handler. It is set once in the constructor and
			/// never changed.
			/// </summary>
			object sender;

			/// <summary>
			/// StartCreateInstance creates the Java object of class
			/// mono/com/twilio/voice/Call_ListenerImplementor. With TransferLocalRef, the wrapper
			/// takes over that local reference before the constructor body runs.
			/// </summary>
			public IListenerImplementor (object sender) : base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/twilio/voice/Call_ListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Finishes construction through the no-argument Java constructor. This happens
				// after the managed peer has been bound to the handle, so a callback from Java can
				// already find this object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				this.sender = sender;
			}

#pragma warning disable 0649
			/// <summary>
			/// Handler fields are null until handlers are attached. Several handlers can be
			/// combined into one multicast delegate, and each is called with sender and a new
			/// event-args object.
			/// </summary>
			public EventHandler<global::TwilioVoice.Call.CallQualityWarningsChangedEventArgs> OnCallQualityWarningsChangedHandler;
			public EventHandler<global::TwilioVoice.Call.ConnectFailureEventArgs> OnConnectFailureHandler;
			public EventHandler<global::TwilioVoice.Call.ConnectedEventArgs> OnConnectedHandler;
			public EventHandler<global::TwilioVoice.Call.DisconnectedEventArgs> OnDisconnectedHandler;
			public EventHandler<global::TwilioVoice.Call.ReconnectedEventArgs> OnReconnectedHandler;
			public EventHandler<global::TwilioVoice.Call.ReconnectingEventArgs> OnReconnectingHandler;
			public EventHandler<global::TwilioVoice.Call.RingingEventArgs> OnRingingHandler;
#pragma warning restore 0649

			public void OnCallQualityWarningsChanged (global::TwilioVoice.Call? call, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? currentWarnings, global::System.Collections.Generic.ICollection<global::TwilioVoice.Call.CallQualityWarning>? previousWarnings)
			{
				// Copies the field into a local before the null check. If another thread removes
				// the last handler between the check and the call, the local copy cannot turn
				// null.
				var __h = OnCallQualityWarningsChangedHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.CallQualityWarningsChangedEventArgs (call, currentWarnings!, previousWarnings!));
			}

			/// <summary>
			/// Raises OnConnectFailureHandler with a new ConnectFailureEventArgs. If no handler is
			/// attached, the Java callback returns without doing anything.
			/// </summary>
			public void OnConnectFailure (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				var __h = OnConnectFailureHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.ConnectFailureEventArgs (call, callException));
			}

			public void OnConnected (global::TwilioVoice.Call? call)
			{
				var __h = OnConnectedHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.ConnectedEventArgs (call));
			}

			/// <summary>
			/// Raises OnDisconnectedHandler, passing on a CallException that may be null.
			/// </summary>
			public void OnDisconnected (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				var __h = OnDisconnectedHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.DisconnectedEventArgs (call, callException));
			}

			public void OnReconnected (global::TwilioVoice.Call? call)
			{
				var __h = OnReconnectedHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.ReconnectedEventArgs (call));
			}

			public void OnReconnecting (global::TwilioVoice.Call? call, global::TwilioVoice.CallException? callException)
			{
				var __h = OnReconnectingHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.ReconnectingEventArgs (call, callException));
			}

			public void OnRinging (global::TwilioVoice.Call? call)
			{
				var __h = OnRingingHandler;
				if (__h != null)
					__h (sender, new global::TwilioVoice.Call.RingingEventArgs (call));
			}

			/// <summary>
			/// Returns true only when all seven handler fields are null, meaning Java callbacks
			/// through this object would reach no managed code.
			/// </summary>
			internal static bool __IsEmpty (global::TwilioVoice.Call.IListenerImplementor value)
			{
				return value.OnCallQualityWarningsChangedHandler == null && value.OnConnectFailureHandler == null && value.OnConnectedHandler == null && value.OnDisconnectedHandler == null && value.OnReconnectedHandler == null && value.OnReconnectingHandler == null && value.OnRingingHandler == null;
			}
		}

		/// <java-name>com/twilio/voice/Call$Score</java-name>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$Score", DoNotGenerateAcw=true)]
		public sealed class Score : global::Java.Lang.Enum {

			/// <summary>
			/// Score wraps the Java enum Call$Score, the rating passed to PostFeedback. Its
			/// constants are read from Java static fields.
			/// </summary>
			static readonly JniPeerMembers _members_com_twilio_voice_Call_Score =  new XAPeerMembers ("com/twilio/voice/Call$Score", typeof (global::TwilioVoice.Call.Score));
			/// <summary>
			/// Each access reads the FIVE static field through JNI again.
			/// </summary>
			[global::Android.Runtime.Register ("FIVE")]
			public static global::TwilioVoice.Call.Score Five {
				get {
					const string __id = "FIVE.Lcom/twilio/voice/Call$Score;";
					var __ret = _members_com_twilio_voice_Call_Score.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("FOUR")]
			public static global::TwilioVoice.Call.Score Four {
				get {
					const string __id = "FOUR.Lcom/twilio/voice/Call$Score;";
					var __ret = _members_com_twilio_voice_Call_Score.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("NOT_REPORTED")]
			public static global::TwilioVoice.Call.Score NotReported {
				get {
					const string __id = "NOT_REPORTED.Lcom/twilio/voice/Call$Score;";
					var __ret = _members_com_twilio_voice_Call_Score.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("ONE")]
			public static global::TwilioVoice.Call.Score One {
				get {
					const string __id = "ONE.Lcom/twilio/voice/Call$Score;";
					var __ret = _members_com_twilio_voice_Call_Score.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("THREE")]
			public static global::TwilioVoice.Call.Score Three {
				get {
					const string __id = "THREE.Lcom/twilio/voice/Call$Score;";
					var __ret = _members_com_twilio_voice_Call_Score.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("TWO")]
			public static global::TwilioVoice.Call.Score Two {
				get {
					const string __id = "TWO.Lcom/twilio/voice/Call$Score;";
					var __ret = _members_com_twilio_voice_Call_Score.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			internal static new IntPtr class_ref {
				get {
					return _members_com_twilio_voice_Call_Score.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_com_twilio_voice_Call_Score; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members_com_twilio_voice_Call_Score.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members_com_twilio_voice_Call_Score.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so Score values always come from Java handles and never from managed
			/// construction.
			/// </summary>
			internal Score (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			/// <summary>
			/// Calls the enum's Java getValue on each read. InvokeAbstractInt32Method always uses
			/// ordinary virtual dispatch, with no non-virtual path for subclasses, which cannot
			/// exist here because the class is sealed.
			/// </summary>
			public unsafe int Value {
				[Register ("getValue", "()I", "")]
				get {
					const string __id = "getValue.()I";
					var __rm = _members_com_twilio_voice_Call_Score.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				}
			}

			[Register ("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/Call$Score;", "")]
			public static unsafe global::TwilioVoice.Call.Score? ValueOf (string? name)
			{
				// Looks up a Score by its exact Java constant name, such as "THREE". An unmatched
				// name makes Java's valueOf throw, and the local string for the name is deleted in
				// every case.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/twilio/voice/Call$Score;";
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members_com_twilio_voice_Call_Score.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.Score> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[Register ("values", "()[Lcom/twilio/voice/Call$Score;", "")]
			public static unsafe global::TwilioVoice.Call.Score[] Values ()
			{
				// Returns a new managed array of every Score constant, copied from Java's values()
				// result.
				const string __id = "values.()[Lcom/twilio/voice/Call$Score;";
				try {
					var __rm = _members_com_twilio_voice_Call_Score.StaticMethods.InvokeObjectMethod (__id, null);
					return (global::TwilioVoice.Call.Score[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::TwilioVoice.Call.Score));
				} finally {
				}
			}

		}

		/// <java-name>com/twilio/voice/Call$State</java-name>
		[global::Android.Runtime.Register ("com/twilio/voice/Call$State", DoNotGenerateAcw=true)]
		public sealed class State : global::Java.Lang.Enum {

			/// <summary>
			/// State wraps the Java enum Call$State, the type GetState returns. Each constant is
			/// read from the Java static field on access.
			/// </summary>
			static readonly JniPeerMembers _members_com_twilio_voice_Call_State =  new XAPeerMembers ("com/twilio/voice/Call$State", typeof (global::TwilioVoice.Call.State));
			/// <summary>
			/// Reading the same constant twice makes two separate static field reads through JNI.
			/// </summary>
			[global::Android.Runtime.Register ("CONNECTED")]
			public static global::TwilioVoice.Call.State Connected {
				get {
					const string __id = "CONNECTED.Lcom/twilio/voice/Call$State;";
					var __ret = _members_com_twilio_voice_Call_State.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("CONNECTING")]
			public static global::TwilioVoice.Call.State Connecting {
				get {
					const string __id = "CONNECTING.Lcom/twilio/voice/Call$State;";
					var __ret = _members_com_twilio_voice_Call_State.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("DISCONNECTED")]
			public static global::TwilioVoice.Call.State Disconnected {
				get {
					const string __id = "DISCONNECTED.Lcom/twilio/voice/Call$State;";
					var __ret = _members_com_twilio_voice_Call_State.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("RECONNECTING")]
			public static global::TwilioVoice.Call.State Reconnecting {
				get {
					const string __id = "RECONNECTING.Lcom/twilio/voice/Call$State;";
					var __ret = _members_com_twilio_voice_Call_State.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("RINGING")]
			public static global::TwilioVoice.Call.State Ringing {
				get {
					const string __id = "RINGING.Lcom/twilio/voice/Call$State;";
					var __ret = _members_com_twilio_voice_Call_State.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			internal static new IntPtr class_ref {
				get {
					return _members_com_twilio_voice_Call_State.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_com_twilio_voice_Call_State; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members_com_twilio_voice_Call_State.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members_com_twilio_voice_Call_State.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so State values come only from Java, for example through GetState, ValueOf
			/// or Values.
			/// </summary>
			internal State (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/twilio/voice/Call$State;", "")]
			public static unsafe global::TwilioVoice.Call.State? ValueOf (string? name)
			{
				// Looks up a State by its exact Java constant name, for example "RINGING"; an
				// unknown name makes Java's valueOf throw. The local string made for the name is
				// released in the finally block.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/twilio/voice/Call$State;";
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members_com_twilio_voice_Call_State.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::TwilioVoice.Call.State> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[Register ("values", "()[Lcom/twilio/voice/Call$State;", "")]
			public static unsafe global::TwilioVoice.Call.State[] Values ()
			{
				// Copies Java's values() array for State into a new managed array and releases the
				// Java array reference.
				const string __id = "values.()[Lcom/twilio/voice/Call$State;";
				try {
					var __rm = _members_com_twilio_voice_Call_State.StaticMethods.InvokeObjectMethod (__id, null);
					return (global::TwilioVoice.Call.State[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::TwilioVoice.Call.State));
				} finally {
				}
			}

		}
	}
}
