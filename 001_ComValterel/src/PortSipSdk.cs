/*
 * Exposes a Java class's call-control, media and SIP-header methods to C#, and lets Java code
 * reach managed overrides of them. Most methods come as three pieces that work together. A public
 * virtual wrapper packs its arguments into a stack-allocated JniArgumentValue buffer and invokes
 * the Java method through _members by its name and JNI signature. A static n_ method is the entry
 * point Java calls; it finds the managed object and dispatches to the virtual. A Get…Handler
 * builds that entry point's delegate once and caches it in a cb_ field. String and array arguments
 * become JNI local references that the wrapper releases in finally, and int[] statistics buffers
 * are copied back after the call so the caller sees Java's writes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valterel
{
	public partial class PortSipSdk
	{
		/// <summary>
		/// The Register attribute gives the Java method name, its JNI signature (a boolean and a
		/// String in, an int out) and the handler the runtime asks for when Java overrides this
		/// member. The wrapper forwards both arguments and returns Java's int unchanged.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("enableCallForward", "(ZLjava/lang/String;)I", "GetEnableCallForward_ZLjava_lang_String_Handler")]
		public virtual unsafe int EnableCallForward (bool forBusyOnly, string forwardTo)
		{
			// The Java string is created before the try block, so the finally below can release it
			// whether the call returns or throws. Local references left alive accumulate in the
			// thread's JNI local reference table.
			IntPtr native_forwardTo = JNIEnv.NewString (forwardTo);
			try {
				// The buffer length must equal the signature's parameter count, and slots must
				// follow the signature's order, here slot 0 for Z and slot 1 for the String;
				// otherwise Java receives mismatched values.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args[0] = new JniArgumentValue (forBusyOnly);
				// The String goes in as its local-reference handle, not as the managed string.
				__args[1] = new JniArgumentValue (native_forwardTo);
				// The "name.signature" key selects the Java method and must match the Register
				// attribute exactly. Virtual invocation means a Java subclass override of
				// enableCallForward runs instead of the base method.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("enableCallForward.(ZLjava/lang/String;)I", this, __args);
			} finally {
				// Runs on both return and exception, so the Java string made above is released
				// once per call.
				JNIEnv.DeleteLocalRef (native_forwardTo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Named as the third Register argument on EnableCallbackSendingSignaling. The delegate is
		/// built on the first request and kept in cb_enableCallbackSendingSignaling_Z, so later
		/// requests reuse the same object and it stays referenced.
		/// </summary>
		static Delegate GetEnableCallbackSendingSignaling_ZHandler ()
		{
			// The delegate type mirrors the signature (Z)V: two IntPtr slots for the JNI
			// environment and the Java object, then the bool, and Action because nothing is
			// returned.
			if (cb_enableCallbackSendingSignaling_Z == null)
				cb_enableCallbackSendingSignaling_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_EnableCallbackSendingSignaling_Z);
			return cb_enableCallbackSendingSignaling_Z;
		}

		/// <summary>
		/// Java reaches managed code here with raw handles. The method resolves the managed peer
		/// and calls through the virtual, so a managed subclass override of
		/// EnableCallbackSendingSignaling is what runs.
		/// </summary>
		private static void n_EnableCallbackSendingSignaling_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			// DoNotTransfer because the handle belongs to the JNI caller; the lookup must neither
			// take ownership of it nor release it.
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableCallbackSendingSignaling (enable);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableCallbackSendingSignaling", "(Z)V", "GetEnableCallbackSendingSignaling_ZHandler")]
		public virtual unsafe void EnableCallbackSendingSignaling (bool enable)
		{
			// Only a primitive is passed, so no reference is created and no try/finally is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (enable);
			// The signature ends in V, so the void invoker is used and nothing comes back.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableCallbackSendingSignaling.(Z)V", this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Func instead of Action because enableEarlyMedia returns an int; the Func's last type
		/// argument is that return type.
		/// </summary>
		static Delegate GetEnableEarlyMedia_ZHandler ()
		{
			if (cb_enableEarlyMedia_Z == null)
				cb_enableEarlyMedia_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_EnableEarlyMedia_Z);
			return cb_enableEarlyMedia_Z;
		}

		private static int n_EnableEarlyMedia_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int goes straight back to the Java caller.
			return __this.EnableEarlyMedia (enable);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableEarlyMedia", "(Z)I", "GetEnableEarlyMedia_ZHandler")]
		public virtual unsafe int EnableEarlyMedia (bool enable)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (enable);
			// Returns Java's int result as is; no meaning is attached to the value on this side.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableEarlyMedia.(Z)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableReliableProvisional_ZHandler ()
		{
			// Same lazy build-once-then-reuse pattern as the other handlers, keyed on its own cb_
			// field.
			if (cb_enableReliableProvisional_Z == null)
				cb_enableReliableProvisional_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_EnableReliableProvisional_Z);
			return cb_enableReliableProvisional_Z;
		}

		private static int n_EnableReliableProvisional_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnableReliableProvisional (enable);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableReliableProvisional", "(Z)I", "GetEnableReliableProvisional_ZHandler")]
		public virtual unsafe int EnableReliableProvisional (bool enable)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (enable);
			// Passes the flag by value and returns Java's int unchanged.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableReliableProvisional.(Z)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableRport_ZHandler ()
		{
			if (cb_enableRport_Z == null)
				cb_enableRport_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_EnableRport_Z);
			return cb_enableRport_Z;
		}

		private static int n_EnableRport_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches to EnableRport so a managed override receives the flag Java passed.
			return __this.EnableRport (enable);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableRport", "(Z)I", "GetEnableRport_ZHandler")]
		public virtual unsafe int EnableRport (bool enable)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (enable);
			// The single Z argument occupies slot 0, matching the signature (Z)I.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableRport.(Z)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableSendPcmStreamToRemote_JZIHandler ()
		{
			if (cb_enableSendPcmStreamToRemote_JZI == null)
				cb_enableSendPcmStreamToRemote_JZI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, bool, int, int>) n_EnableSendPcmStreamToRemote_JZI);
			return cb_enableSendPcmStreamToRemote_JZI;
		}

		private static int n_EnableSendPcmStreamToRemote_JZI (IntPtr jnienv, IntPtr native__this, long sessionId, bool state, int streamSamplesPerSec)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnableSendPcmStreamToRemote (sessionId, state, streamSamplesPerSec);
		}
#pragma warning restore 0169

		/// <summary>
		/// Slot 0 carries the long sessionId, slot 1 the bool and slot 2 streamSamplesPerSec. A
		/// rate such as 16000 goes through untouched; no range check happens on the managed side.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("enableSendPcmStreamToRemote", "(JZI)I", "GetEnableSendPcmStreamToRemote_JZIHandler")]
		public virtual unsafe int EnableSendPcmStreamToRemote (long sessionId, bool state, int streamSamplesPerSec)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args[0] = new JniArgumentValue (sessionId);
			__args[1] = new JniArgumentValue (state);
			__args[2] = new JniArgumentValue (streamSamplesPerSec);
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableSendPcmStreamToRemote.(JZI)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableSendVideoStreamToRemote_JZHandler ()
		{
			// The Func has a long and a bool for the signature's JZ, and an int for the return.
			if (cb_enableSendVideoStreamToRemote_JZ == null)
				cb_enableSendVideoStreamToRemote_JZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, bool, int>) n_EnableSendVideoStreamToRemote_JZ);
			return cb_enableSendVideoStreamToRemote_JZ;
		}

		private static int n_EnableSendVideoStreamToRemote_JZ (IntPtr jnienv, IntPtr native__this, long sessionId, bool state)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnableSendVideoStreamToRemote (sessionId, state);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableSendVideoStreamToRemote", "(JZ)I", "GetEnableSendVideoStreamToRemote_JZHandler")]
		public virtual unsafe int EnableSendVideoStreamToRemote (long sessionId, bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args[0] = new JniArgumentValue (sessionId);
			__args[1] = new JniArgumentValue (state);
			// Two slots: the long session id, then the bool state, in signature order.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableSendVideoStreamToRemote.(JZ)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableSessionTimer_IHandler ()
		{
			// The single int argument maps to the signature's I; the trailing int is the return.
			if (cb_enableSessionTimer_I == null)
				cb_enableSessionTimer_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, int>) n_EnableSessionTimer_I);
			return cb_enableSessionTimer_I;
		}

		private static int n_EnableSessionTimer_I (IntPtr jnienv, IntPtr native__this, int timerSeconds)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnableSessionTimer (timerSeconds);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableSessionTimer", "(I)I", "GetEnableSessionTimer_IHandler")]
		public virtual unsafe int EnableSessionTimer (int timerSeconds)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (timerSeconds);
			// timerSeconds goes to Java as a plain int with no validation, so 0 or a negative
			// value reaches Java as given.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableSessionTimer.(I)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableVAD_ZHandler ()
		{
			// Action because enableVAD returns void.
			if (cb_enableVAD_Z == null)
				cb_enableVAD_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_EnableVAD_Z);
			return cb_enableVAD_Z;
		}

		private static void n_EnableVAD_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableVAD (state);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableVAD", "(Z)V", "GetEnableVAD_ZHandler")]
		public virtual unsafe void EnableVAD (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (state);
			// Void invocation; callers get no result back from this setter.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableVAD.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableVideoQos_ZHandler ()
		{
			if (cb_enableVideoQos_Z == null)
				cb_enableVideoQos_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, int>) n_EnableVideoQos_Z);
			// Cached like the others so one delegate serves every registration request.
			return cb_enableVideoQos_Z;
		}

		private static int n_EnableVideoQos_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnableVideoQos (state);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableVideoQos", "(Z)I", "GetEnableVideoQos_ZHandler")]
		public virtual unsafe int EnableVideoQos (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (state);
			// Forwards the flag and returns Java's int unchanged.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableVideoQos.(Z)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableVideoStreamCallback_JIHandler ()
		{
			if (cb_enableVideoStreamCallback_JI == null)
				cb_enableVideoStreamCallback_JI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, int>) n_EnableVideoStreamCallback_JI);
			return cb_enableVideoStreamCallback_JI;
		}

		/// <summary>
		/// The mode is a raw int on both sides, with no enum type involved, so any int value
		/// reaches Java.
		/// </summary>
		private static void n_EnableVideoStreamCallback_JI (IntPtr jnienv, IntPtr native__this, long sessionId, int enum_videoCallbackMode)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableVideoStreamCallback (sessionId, enum_videoCallbackMode);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("enableVideoStreamCallback", "(JI)V", "GetEnableVideoStreamCallback_JIHandler")]
		public virtual unsafe void EnableVideoStreamCallback (long sessionId, int enum_videoCallbackMode)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args[0] = new JniArgumentValue (sessionId);
			__args[1] = new JniArgumentValue (enum_videoCallbackMode);
			// Two slots, long then int, matching (JI)V; void, so nothing is returned.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableVideoStreamCallback.(JI)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetForwardCall_JLjava_lang_String_Handler ()
		{
			// The fourth Func argument is an IntPtr because the String parameter arrives from Java
			// as a handle, not as a managed string.
			if (cb_forwardCall_JLjava_lang_String_ == null)
				cb_forwardCall_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, int>) n_ForwardCall_JLjava_lang_String_);
			return cb_forwardCall_JLjava_lang_String_;
		}

		private static int n_ForwardCall_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_forwardTo)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the Java string into a managed string without taking ownership, since the
			// reference belongs to the Java caller.
			string forwardTo = JNIEnv.GetString (native_forwardTo, JniHandleOwnership.DoNotTransfer);
			return __this.ForwardCall (sessionId, forwardTo);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("forwardCall", "(JLjava/lang/String;)I", "GetForwardCall_JLjava_lang_String_Handler")]
		public virtual unsafe int ForwardCall (long sessionId, string forwardTo)
		{
			// Same create, try, delete pattern as EnableCallForward for the single String
			// argument.
			IntPtr native_forwardTo = JNIEnv.NewString (forwardTo);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args[0] = new JniArgumentValue (sessionId);
				__args[1] = new JniArgumentValue (native_forwardTo);
				// Slot 0 is the long session id and slot 1 the string handle, as in
				// (JLjava/lang/String;)I.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("forwardCall.(JLjava/lang/String;)I", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_forwardTo);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetAudioStatistics_JarrayIHandler ()
		{
			// The int array also comes in as an IntPtr handle, so conversion happens inside the n_
			// method.
			if (cb_getAudioStatistics_JarrayI == null)
				cb_getAudioStatistics_JarrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, int>) n_GetAudioStatistics_JarrayI);
			return cb_getAudioStatistics_JarrayI;
		}

		private static int n_GetAudioStatistics_JarrayI (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_statistics)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java int array into a managed int[] so the override can read and write
			// ordinary elements.
			int[] statistics = (int[]) JNIEnv.GetArray (native_statistics, JniHandleOwnership.DoNotTransfer, typeof (int));
			int __ret = __this.GetAudioStatistics (sessionId, statistics);
			// The override's writes are copied back into the Java array so the Java caller sees
			// them. This step is skipped when no array was passed.
			if (statistics != null)
				JNIEnv.CopyArray (statistics, native_statistics);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// statistics is an in/out buffer. Given new int[8], the eight elements are copied into a
		/// new Java array, Java writes into that copy, and the finally copies all eight back into
		/// the same managed array.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("getAudioStatistics", "(J[I)I", "GetGetAudioStatistics_JarrayIHandler")]
		public virtual unsafe int GetAudioStatistics (long sessionId, int[] statistics)
		{
			// Java works on this copy, and the managed array changes only when it is copied back
			// below.
			IntPtr native_statistics = JNIEnv.NewArray (statistics);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args[0] = new JniArgumentValue (sessionId);
				__args[1] = new JniArgumentValue (native_statistics);
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getAudioStatistics.(J[I)I", this, __args);
			} finally {
				// Both the copy-back and the release sit inside the null check, so with a null
				// statistics argument neither happens.
				if (statistics != null) {
					// Copying comes before deleting the local reference, because the handle can't
					// be read once it is released.
					JNIEnv.CopyArray (native_statistics, statistics);
					JNIEnv.DeleteLocalRef (native_statistics);
				}
				// Keeps the managed array reachable up to this point.
				GC.KeepAlive (statistics);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// Two IntPtr inputs for the two String parameters and an IntPtr return for the
			// resulting Java String.
			if (cb_getSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_);
			return cb_getSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_;
		}

		private static IntPtr n_GetSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sipMessage, IntPtr native_headerName)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string sipMessage = JNIEnv.GetString (native_sipMessage, JniHandleOwnership.DoNotTransfer);
			string headerName = JNIEnv.GetString (native_headerName, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a new Java string, and its handle is returned to the Java
			// caller.
			return JNIEnv.NewString (__this.GetSipMessageHeaderValue (sipMessage, headerName));
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("getSipMessageHeaderValue", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string GetSipMessageHeaderValue (string sipMessage, string headerName)
		{
			// One Java string per argument; both are released together in the finally.
			IntPtr native_sipMessage = JNIEnv.NewString (sipMessage);
			IntPtr native_headerName = JNIEnv.NewString (headerName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args[0] = new JniArgumentValue (native_sipMessage);
				__args[1] = new JniArgumentValue (native_headerName);
				// The object invoker returns a reference wrapper whose Handle is a local reference
				// owned by this call.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSipMessageHeaderValue.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// TransferLocalRef hands that reference to GetString, which reads the characters
				// and takes over releasing it, so the result needs no separate DeleteLocalRef.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both argument strings are released whether the Java call returned or threw.
				JNIEnv.DeleteLocalRef (native_sipMessage);
				JNIEnv.DeleteLocalRef (native_headerName);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetVideoStatistics_JarrayIHandler ()
		{
			if (cb_getVideoStatistics_JarrayI == null)
				cb_getVideoStatistics_JarrayI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, int>) n_GetVideoStatistics_JarrayI);
			return cb_getVideoStatistics_JarrayI;
		}

		/// <summary>
		/// Same in/out array handling as n_GetAudioStatistics_JarrayI.
		/// </summary>
		private static int n_GetVideoStatistics_JarrayI (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_statistics)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			int[] statistics = (int[]) JNIEnv.GetArray (native_statistics, JniHandleOwnership.DoNotTransfer, typeof (int));
			int __ret = __this.GetVideoStatistics (sessionId, statistics);
			if (statistics != null)
				JNIEnv.CopyArray (statistics, native_statistics);
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("getVideoStatistics", "(J[I)I", "GetGetVideoStatistics_JarrayIHandler")]
		public virtual unsafe int GetVideoStatistics (long sessionId, int[] statistics)
		{
			// Same copy-in, call, copy-back and release sequence as GetAudioStatistics, guarded by
			// the same null check.
			IntPtr native_statistics = JNIEnv.NewArray (statistics);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args[0] = new JniArgumentValue (sessionId);
				__args[1] = new JniArgumentValue (native_statistics);
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getVideoStatistics.(J[I)I", this, __args);
			} finally {
				if (statistics != null) {
					// Copies Java's writes back before the reference is released.
					JNIEnv.CopyArray (native_statistics, statistics);
					JNIEnv.DeleteLocalRef (native_statistics);
				}
				GC.KeepAlive (statistics);
			}
		}

#pragma warning disable 0169
		static Delegate GetHangUp_JHandler ()
		{
			// Takes a long session id and returns an int, matching (J)I.
			if (cb_hangUp_J == null)
				cb_hangUp_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_HangUp_J);
			return cb_hangUp_J;
		}

		private static int n_HangUp_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HangUp (sessionId);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("hangUp", "(J)I", "GetHangUp_JHandler")]
		public virtual unsafe int HangUp (long sessionId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (sessionId);
			// The session id travels as a 64-bit J value, so no truncation happens on the way to
			// Java.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("hangUp.(J)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetHold_JHandler ()
		{
			// Same shape as the hangUp handler: long in, int out.
			if (cb_hold_J == null)
				cb_hold_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_Hold_J);
			return cb_hold_J;
		}

		private static int n_Hold_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Hold (sessionId);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("hold", "(J)I", "GetHold_JHandler")]
		public virtual unsafe int Hold (long sessionId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (sessionId);
			// Returns Java's int for the hold request unchanged.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("hold.(J)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetInitialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_Handler ()
		{
			// Fifteen type arguments: the JNI environment and object handles, the thirteen Java
			// parameters in signature order, then the int return. Each String parameter appears as
			// IntPtr.
			if (cb_initialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_ == null)
				cb_initialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr, int, int, IntPtr, int, IntPtr, int, int, IntPtr, IntPtr, bool, IntPtr, int>) n_Initialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_);
			return cb_initialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_;
		}

		/// <summary>
		/// Six string handles are converted to managed strings without ownership; the seven
		/// primitive arguments arrive already converted.
		/// </summary>
		private static int n_Initialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int enum_transport, IntPtr native_localIP, int localSIPPort, int enum_LogLevel, IntPtr native_LogPath, int maxLines, IntPtr native_agent, int audioDeviceLayer, int videoDeviceLayer, IntPtr native_TLSCertificatesRootPath, IntPtr native_TLSCipherList, bool verifyTLSCertificate, IntPtr native_dnsServers)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string localIP = JNIEnv.GetString (native_localIP, JniHandleOwnership.DoNotTransfer);
			string LogPath = JNIEnv.GetString (native_LogPath, JniHandleOwnership.DoNotTransfer);
			string agent = JNIEnv.GetString (native_agent, JniHandleOwnership.DoNotTransfer);
			string TLSCertificatesRootPath = JNIEnv.GetString (native_TLSCertificatesRootPath, JniHandleOwnership.DoNotTransfer);
			string TLSCipherList = JNIEnv.GetString (native_TLSCipherList, JniHandleOwnership.DoNotTransfer);
			string dnsServers = JNIEnv.GetString (native_dnsServers, JniHandleOwnership.DoNotTransfer);
			// Arguments are forwarded in signature order. Swapping two of the same type, such as
			// audioDeviceLayer and videoDeviceLayer, would compile but pass the wrong values.
			return __this.Initialize (enum_transport, localIP, localSIPPort, enum_LogLevel, LogPath, maxLines, agent, audioDeviceLayer, videoDeviceLayer, TLSCertificatesRootPath, TLSCipherList, verifyTLSCertificate, dnsServers);
		}
#pragma warning restore 0169

		/// <summary>
		/// The signature reads in order: int transport, String localIP, int port, int log level,
		/// String LogPath, int maxLines, String agent, two ints for the device layers, String TLS
		/// root path, String cipher list, boolean verify flag, String dnsServers, returning int.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("initialize", "(ILjava/lang/String;IILjava/lang/String;ILjava/lang/String;IILjava/lang/String;Ljava/lang/String;ZLjava/lang/String;)I", "GetInitialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_Handler")]
		public virtual unsafe int Initialize (int enum_transport, string localIP, int localSIPPort, int enum_LogLevel, string LogPath, int maxLines, string agent, int audioDeviceLayer, int videoDeviceLayer, string TLSCertificatesRootPath, string TLSCipherList, bool verifyTLSCertificate, string dnsServers)
		{
			// One Java string per string parameter, six in all, each released in the finally.
			IntPtr native_localIP = JNIEnv.NewString (localIP);
			IntPtr native_LogPath = JNIEnv.NewString (LogPath);
			IntPtr native_agent = JNIEnv.NewString (agent);
			IntPtr native_TLSCertificatesRootPath = JNIEnv.NewString (TLSCertificatesRootPath);
			IntPtr native_TLSCipherList = JNIEnv.NewString (TLSCipherList);
			IntPtr native_dnsServers = JNIEnv.NewString (dnsServers);
			try {
				// Thirteen slots, one per parameter. Strings go in as local-reference handles,
				// while ints and the bool are stored by value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [13];
				__args[0] = new JniArgumentValue (enum_transport);
				__args[1] = new JniArgumentValue (native_localIP);
				__args[2] = new JniArgumentValue (localSIPPort);
				__args[3] = new JniArgumentValue (enum_LogLevel);
				__args[4] = new JniArgumentValue (native_LogPath);
				__args[5] = new JniArgumentValue (maxLines);
				__args[6] = new JniArgumentValue (native_agent);
				__args[7] = new JniArgumentValue (audioDeviceLayer);
				__args[8] = new JniArgumentValue (videoDeviceLayer);
				__args[9] = new JniArgumentValue (native_TLSCertificatesRootPath);
				__args[10] = new JniArgumentValue (native_TLSCipherList);
				// Slot 11 holds the signature's only Z, the certificate-verification flag.
				__args[11] = new JniArgumentValue (verifyTLSCertificate);
				__args[12] = new JniArgumentValue (native_dnsServers);
				return _members.InstanceMethods.InvokeVirtualInt32Method ("initialize.(ILjava/lang/String;IILjava/lang/String;ILjava/lang/String;IILjava/lang/String;Ljava/lang/String;ZLjava/lang/String;)I", this, __args);
			} finally {
				// Releases all six strings created above, on both return and exception.
				JNIEnv.DeleteLocalRef (native_localIP);
				JNIEnv.DeleteLocalRef (native_LogPath);
				JNIEnv.DeleteLocalRef (native_agent);
				JNIEnv.DeleteLocalRef (native_TLSCertificatesRootPath);
				JNIEnv.DeleteLocalRef (native_TLSCipherList);
				JNIEnv.DeleteLocalRef (native_dnsServers);
			}
		}

#pragma warning disable 0169
		static Delegate GetJoinToConference_JHandler ()
		{
			// Long session id in, int out, matching (J)I.
			if (cb_joinToConference_J == null)
				cb_joinToConference_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int>) n_JoinToConference_J);
			return cb_joinToConference_J;
		}

		private static int n_JoinToConference_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			var __this = GetObject<PortSipSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.JoinToConference (sessionId);
		}
#pragma warning restore 0169

		[global::Android.Runtime.RegisterAttribute ("joinToConference", "(J)I", "GetJoinToConference_JHandler")]
		public virtual unsafe int JoinToConference (long sessionId)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args[0] = new JniArgumentValue (sessionId);
			// Forwards the session id and returns Java's int unchanged.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("joinToConference.(J)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetModifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_Handler ()
		{
			// The Func ends in long, so this method returns a long, unlike the int most methods
			// here return. Its inputs are a long, a String handle, an int and two more String
			// handles.
			if (cb_modifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_ == null)
				cb_modifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, int, IntPtr, IntPtr, long>) n_ModifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_);
			// Returns the cached delegate so repeated registration requests share one instance.
			return cb_modifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_;
		}
#pragma warning restore 0169
	}
}
