/*
 * Bridges instance methods of a Java class and .NET over JNI, in both directions. Calling one of
 * the public virtual methods converts its managed arguments to JNI values, with strings and byte
 * arrays becoming Java local references. It packs them into a stack-allocated argument array in
 * the order of the JNI descriptor and invokes the Java method by its "name.descriptor" key through
 * the shared _members table. Local references are released in finally blocks. For calls coming
 * from Java, each static Get...Handler getter builds a delegate to the matching n_ method once and
 * caches it in a static field. The n_ method resolves the managed wrapper for the Java receiver,
 * converts the raw arguments and calls the public virtual method, so an override in a managed
 * subclass is what runs; the Register attribute links each public method's Java name and
 * descriptor to its handler getter.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valterel {
	public partial class ValteRelSdk : global::Java.Lang.Object {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='attendedRefer2' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
		[Register ("attendedRefer2", "(JJLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetAttendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe int AttendedRefer2 (long sessionId, long replaceSessionId, string? replaceMethod, string? target, string? referTo)
		{
			// Each string is copied into a new Java string held by a JNI local reference, which
			// has to be released after the call; the finally block below does that for all three.
			IntPtr native_replaceMethod = JNIEnv.NewString (replaceMethod);
			IntPtr native_target = JNIEnv.NewString (target);
			IntPtr native_referTo = JNIEnv.NewString (referTo);
			// The try/finally makes sure the local references are deleted even when the Java
			// method throws and the exception surfaces in managed code.
			try {
				// Argument slots must follow the JNI descriptor order exactly: two longs (J), then
				// three strings (Ljava/lang/String;). Swapping two slots would pass values to the
				// wrong Java parameters.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (sessionId);
				__args [1] = new JniArgumentValue (replaceSessionId);
				__args [2] = new JniArgumentValue (native_replaceMethod);
				__args [3] = new JniArgumentValue (native_target);
				__args [4] = new JniArgumentValue (native_referTo);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("attendedRefer2.(JJLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				// The references are deleted whether or not the call succeeded, so repeated calls
				// on one thread do not keep filling the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_replaceMethod);
				JNIEnv.DeleteLocalRef (native_target);
				JNIEnv.DeleteLocalRef (native_referTo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this getter, found by the name given in the Register attribute, to
		/// obtain the delegate that routes a Java-side call of attendedRefer2 into managed code.
		/// </summary>
		static Delegate GetAttendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			// Null means no delegate has been built yet. The first call wraps the static n_ method
			// and stores it, and every later call returns the stored delegate.
			if (cb_attendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_attendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJJLLL_I) n_AttendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_attendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for calls arriving from Java. jnienv and native__this are the raw JNI
		/// environment and receiver, followed by the Java arguments in descriptor order: two longs,
		/// then three string references.
		/// </summary>
		static int n_AttendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, long replaceSessionId, IntPtr native_replaceMethod, IntPtr native_target, IntPtr native_referTo)
		{
			// DoNotTransfer leaves ownership of the receiver reference with the JNI caller, so the
			// wrapper does not delete it. The null-forgiving operator only silences the nullable
			// warning and checks nothing.
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Each Java string reference is copied into a managed string; DoNotTransfer again
			// keeps the reference owned by the caller, so it is not released here.
			string? replaceMethod = JNIEnv.GetString (native_replaceMethod, JniHandleOwnership.DoNotTransfer);
			string? target = JNIEnv.GetString (native_target, JniHandleOwnership.DoNotTransfer);
			string? referTo = JNIEnv.GetString (native_referTo, JniHandleOwnership.DoNotTransfer);
			// Dispatching through the virtual method means a managed subclass override of
			// AttendedRefer2 runs when Java invokes the method on such an object; the int result
			// goes straight back to Java.
			int __ret = __this.AttendedRefer2 (sessionId, replaceSessionId, replaceMethod, target, referTo);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='attendedRefer' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='long'] and parameter[3][@type='java.lang.String']]"
		[Register ("attendedRefer", "(JJLjava/lang/String;)I", "GetAttendedRefer_JJLjava_lang_String_Handler")]
		public virtual unsafe int AttendedRefer (long sessionId, long replaceSessionId, string? referTo)
		{
			// Only referTo needs a Java local reference here; the two session ids pass by value.
			IntPtr native_referTo = JNIEnv.NewString (referTo);
			try {
				// Three slots in descriptor order (J, J, Ljava/lang/String;). Unlike
				// AttendedRefer2, there are no replaceMethod or target strings.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (sessionId);
				__args [1] = new JniArgumentValue (replaceSessionId);
				__args [2] = new JniArgumentValue (native_referTo);
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("attendedRefer.(JJLjava/lang/String;)I", this, __args);
				return __rm;
			} finally {
				// Released on every path, including when the Java call throws.
				JNIEnv.DeleteLocalRef (native_referTo);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Getter for the audioPlayLoopbackTest callback, with the same build-once-and-cache
		/// pattern around a void callback that takes one boolean.
		/// </summary>
		static Delegate GetAudioPlayLoopbackTest_ZHandler ()
		{
			if (cb_audioPlayLoopbackTest_Z == null)
				cb_audioPlayLoopbackTest_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_AudioPlayLoopbackTest_Z);
			return cb_audioPlayLoopbackTest_Z;
		}

		/// <summary>
		/// The boolean arrives already converted by JNI, so only the receiver has to be resolved
		/// before forwarding.
		/// </summary>
		static void n_AudioPlayLoopbackTest_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AudioPlayLoopbackTest (enable);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='audioPlayLoopbackTest' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("audioPlayLoopbackTest", "(Z)V", "GetAudioPlayLoopbackTest_ZHandler")]
		public virtual unsafe void AudioPlayLoopbackTest (bool enable)
		{
			// A single Z slot; the descriptor ends in V, so the void invoke is used and nothing is
			// returned.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enable);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("audioPlayLoopbackTest.(Z)V", this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// Caches the delegate for audioRawCallback, whose Java form takes a byte array and so
		/// needs array conversion in both directions.
		/// </summary>
		static Delegate GetAudioRawCallback_JIarrayBIIHandler ()
		{
			if (cb_audioRawCallback_JIarrayBII == null)
				cb_audioRawCallback_JIarrayBII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJILII_V) n_AudioRawCallback_JIarrayBII);
			return cb_audioRawCallback_JIarrayBII;
		}

		/// <summary>
		/// Receives a Java byte array reference plus a separate length and sampling rate.
		/// dataLength is passed through as given and is not compared with the array size here.
		/// </summary>
		static void n_AudioRawCallback_JIarrayBII (IntPtr jnienv, IntPtr native__this, long sessionId, int enum_audioCallbackMode, IntPtr native_data, int dataLength, int samplingFreqHz)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetArray copies the Java array into a new managed byte array, so the managed handler
			// works on a copy and not on the Java memory.
			var data = (byte[]?) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.AudioRawCallback (sessionId, enum_audioCallbackMode, data, dataLength, samplingFreqHz);
			// Copying back after the handler returns lets in-place edits to the buffer reach the
			// Java array. A null array from Java skips the copy.
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='audioRawCallback' and count(parameter)=5 and parameter[1][@type='long'] and parameter[2][@type='int'] and parameter[3][@type='byte[]'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[Register ("audioRawCallback", "(JI[BII)V", "GetAudioRawCallback_JIarrayBIIHandler")]
		public virtual unsafe void AudioRawCallback (long sessionId, int enum_audioCallbackMode, byte[]? data, int dataLength, int samplingFreqHz)
		{
			// NewArray copies the managed bytes into a new Java byte array held as a local
			// reference, and the Java method sees that copy.
			IntPtr native_data = JNIEnv.NewArray (data);
			try {
				// Five slots for (JI[BII)V: long session id, int mode, the byte array, int length
				// and int sampling rate; the call returns nothing.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (sessionId);
				__args [1] = new JniArgumentValue (enum_audioCallbackMode);
				__args [2] = new JniArgumentValue (native_data);
				__args [3] = new JniArgumentValue (dataLength);
				__args [4] = new JniArgumentValue (samplingFreqHz);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("audioRawCallback.(JI[BII)V", this, __args);
			} finally {
				// When data is non-null, changes the Java method made to its array are copied back
				// into the managed buffer before the local reference is deleted, so the caller
				// sees results written in place. With null data, both steps are skipped.
				if (data != null) {
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}
				// Keeps the managed array reachable until the Java call and the copy-back have
				// finished.
				GC.KeepAlive (data);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Caches the delegate for call, whose descriptor takes a string and two booleans and
		/// returns a long.
		/// </summary>
		static Delegate GetCall_Ljava_lang_String_ZZHandler ()
		{
			if (cb_call_Ljava_lang_String_ZZ == null)
				cb_call_Ljava_lang_String_ZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZZ_J) n_Call_Ljava_lang_String_ZZ);
			return cb_call_Ljava_lang_String_ZZ;
		}

		/// <summary>
		/// Only the callee needs conversion from a Java reference; the two booleans and the long
		/// result pass as plain JNI values.
		/// </summary>
		static long n_Call_Ljava_lang_String_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_callee, bool sendSdp, bool videoCall)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? callee = JNIEnv.GetString (native_callee, JniHandleOwnership.DoNotTransfer);
			// The long from the managed Call, or from an override of it, goes back to Java as a
			// jlong.
			long __ret = __this.Call (callee, sendSdp, videoCall);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='call' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean']]"
		[Register ("call", "(Ljava/lang/String;ZZ)J", "GetCall_Ljava_lang_String_ZZHandler")]
		public virtual unsafe long Call (string? callee, bool sendSdp, bool videoCall)
		{
			// The callee is the only argument that needs a Java local reference.
			IntPtr native_callee = JNIEnv.NewString (callee);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_callee);
				__args [1] = new JniArgumentValue (sendSdp);
				__args [2] = new JniArgumentValue (videoCall);
				// The trailing J of the descriptor means Java returns a long, hence the Int64
				// invoke; the value is returned as is.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("call.(Ljava/lang/String;ZZ)J", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_callee);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// The getters for the parameterless void methods below all use the same delegate shape,
		/// which takes only the environment and the receiver.
		/// </summary>
		static Delegate GetClearAddedSipMessageHeadersHandler ()
		{
			if (cb_clearAddedSipMessageHeaders == null)
				cb_clearAddedSipMessageHeaders = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearAddedSipMessageHeaders);
			return cb_clearAddedSipMessageHeaders;
		}

		static void n_ClearAddedSipMessageHeaders (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Nothing to convert: the receiver is resolved and the managed method is called.
			__this.ClearAddedSipMessageHeaders ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='clearAddedSipMessageHeaders' and count(parameter)=0]"
		[Register ("clearAddedSipMessageHeaders", "()V", "GetClearAddedSipMessageHeadersHandler")]
		public virtual unsafe void ClearAddedSipMessageHeaders ()
		{
			// No parameters, so null is passed in place of an argument array.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("clearAddedSipMessageHeaders.()V", this, null);
		}

#pragma warning disable 0169
		static Delegate GetClearAudioCodecHandler ()
		{
			if (cb_clearAudioCodec == null)
				cb_clearAudioCodec = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearAudioCodec);
			return cb_clearAudioCodec;
		}

		static void n_ClearAudioCodec (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the virtual ClearAudioCodec, so a managed override receives the Java
			// call.
			__this.ClearAudioCodec ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='clearAudioCodec' and count(parameter)=0]"
		[Register ("clearAudioCodec", "()V", "GetClearAudioCodecHandler")]
		public virtual unsafe void ClearAudioCodec ()
		{
			// Parameterless void call; the descriptor ()V matches the void invoke.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("clearAudioCodec.()V", this, null);
		}

#pragma warning disable 0169
		static Delegate GetClearModifiedSipMessageHeadersHandler ()
		{
			if (cb_clearModifiedSipMessageHeaders == null)
				cb_clearModifiedSipMessageHeaders = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearModifiedSipMessageHeaders);
			return cb_clearModifiedSipMessageHeaders;
		}

		static void n_ClearModifiedSipMessageHeaders (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ClearModifiedSipMessageHeaders ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='clearModifiedSipMessageHeaders' and count(parameter)=0]"
		[Register ("clearModifiedSipMessageHeaders", "()V", "GetClearModifiedSipMessageHeadersHandler")]
		public virtual unsafe void ClearModifiedSipMessageHeaders ()
		{
			// Same parameterless void pattern as the other clear methods, with null for the
			// argument array.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("clearModifiedSipMessageHeaders.()V", this, null);
		}

#pragma warning disable 0169
		static Delegate GetClearVideoCodecHandler ()
		{
			if (cb_clearVideoCodec == null)
				cb_clearVideoCodec = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ClearVideoCodec);
			return cb_clearVideoCodec;
		}

		static void n_ClearVideoCodec (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ClearVideoCodec ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='clearVideoCodec' and count(parameter)=0]"
		[Register ("clearVideoCodec", "()V", "GetClearVideoCodecHandler")]
		public virtual unsafe void ClearVideoCodec ()
		{
			// Parameterless void call into Java, with no references to create or release.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("clearVideoCodec.()V", this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// Caches an int-returning, parameterless delegate; n_CreateAudioConference passes the
		/// managed result back to Java unchanged.
		/// </summary>
		static Delegate GetCreateAudioConferenceHandler ()
		{
			if (cb_createAudioConference == null)
				cb_createAudioConference = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_CreateAudioConference);
			return cb_createAudioConference;
		}

		static int n_CreateAudioConference (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.CreateAudioConference ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='createAudioConference' and count(parameter)=0]"
		[Register ("createAudioConference", "()I", "GetCreateAudioConferenceHandler")]
		public virtual unsafe int CreateAudioConference ()
		{
			// The Java int is returned directly; its meaning belongs to the Java method and is not
			// interpreted here.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("createAudioConference.()I", this, null);
		}

#pragma warning disable 0169
		static Delegate GetCreateVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZHandler ()
		{
			if (cb_createVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZ == null)
				cb_createVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIZ_I) n_CreateVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZ);
			return cb_createVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZ;
		}

		/// <summary>
		/// The renderer arrives as a Java object reference and is mapped to its managed wrapper
		/// before the call; width, height and the boolean pass by value.
		/// </summary>
		static int n_CreateVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZ (IntPtr jnienv, IntPtr native__this, IntPtr native_conferenceVideoWindow, int videoWidth, int videoHeight, bool displayLocalVideoInConference)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// This GetObject overload takes no jnienv. DoNotTransfer keeps the reference owned by
			// the JNI caller, and the ! on the next line suppresses the nullable warning only.
			var conferenceVideoWindow = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelVideoRenderer> (native_conferenceVideoWindow, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.CreateVideoConference (conferenceVideoWindow!, videoWidth, videoHeight, displayLocalVideoInConference);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='createVideoConference' and count(parameter)=4 and parameter[1][@type='com.valterel.ValteRelVideoRenderer'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='boolean']]"
		[Register ("createVideoConference", "(Lcom/valterel/ValteRelVideoRenderer;IIZ)I", "GetCreateVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZHandler")]
		public virtual unsafe int CreateVideoConference (global::Com.Valterel.ValteRelVideoRenderer? conferenceVideoWindow, int videoWidth, int videoHeight, bool displayLocalVideoInConference)
		{
			// No local reference is created here, since the renderer already has a Java peer; the
			// try exists so that GC.KeepAlive runs on every path.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				// A null renderer is sent as a null JNI reference (IntPtr.Zero). Otherwise the
				// handle of its existing Java peer is passed, not a copy of the object.
				__args [0] = new JniArgumentValue (conferenceVideoWindow == null ? IntPtr.Zero : ((global::Java.Lang.Object) conferenceVideoWindow).Handle);
				__args [1] = new JniArgumentValue (videoWidth);
				__args [2] = new JniArgumentValue (videoHeight);
				__args [3] = new JniArgumentValue (displayLocalVideoInConference);
				// Descriptor (Lcom/valterel/ValteRelVideoRenderer;IIZ)I: renderer, width, height,
				// boolean, with an int result.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("createVideoConference.(Lcom/valterel/ValteRelVideoRenderer;IIZ)I", this, __args);
				return __rm;
			} finally {
				// Keeps the renderer wrapper reachable until the Java call returns, so the handle
				// passed above stays valid for the whole call.
				GC.KeepAlive (conferenceVideoWindow);
			}
		}

#pragma warning disable 0169
		static Delegate GetDestroyConferenceHandler ()
		{
			if (cb_destroyConference == null)
				cb_destroyConference = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DestroyConference);
			return cb_destroyConference;
		}

		static void n_DestroyConference (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Forwards to the virtual DestroyConference; no arguments and no result.
			__this.DestroyConference ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='destroyConference' and count(parameter)=0]"
		[Register ("destroyConference", "()V", "GetDestroyConferenceHandler")]
		public virtual unsafe void DestroyConference ()
		{
			// Parameterless void call, with null for the argument array.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("destroyConference.()V", this, null);
		}

#pragma warning disable 0169
		static Delegate GetDisableCallForwardHandler ()
		{
			if (cb_disableCallForward == null)
				cb_disableCallForward = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_DisableCallForward);
			return cb_disableCallForward;
		}

		static int n_DisableCallForward (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.DisableCallForward ();
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='disableCallForward' and count(parameter)=0]"
		[Register ("disableCallForward", "()I", "GetDisableCallForwardHandler")]
		public virtual unsafe int DisableCallForward ()
		{
			// disableCallForward returns an int (descriptor ()I), which is forwarded unchanged.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("disableCallForward.()I", this, null);
		}

#pragma warning disable 0169
		static Delegate GetDisableSessionTimerHandler ()
		{
			if (cb_disableSessionTimer == null)
				cb_disableSessionTimer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DisableSessionTimer);
			return cb_disableSessionTimer;
		}

		static void n_DisableSessionTimer (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DisableSessionTimer ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='disableSessionTimer' and count(parameter)=0]"
		[Register ("disableSessionTimer", "()V", "GetDisableSessionTimerHandler")]
		public virtual unsafe void DisableSessionTimer ()
		{
			// Parameterless void call into Java.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("disableSessionTimer.()V", this, null);
		}

#pragma warning disable 0169
		static Delegate GetDisplayLocalVideo_ZHandler ()
		{
			if (cb_displayLocalVideo_Z == null)
				cb_displayLocalVideo_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_DisplayLocalVideo_Z);
			return cb_displayLocalVideo_Z;
		}

		/// <summary>
		/// The state flag arrives as an already converted boolean.
		/// </summary>
		static void n_DisplayLocalVideo_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DisplayLocalVideo (state);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='displayLocalVideo' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("displayLocalVideo", "(Z)V", "GetDisplayLocalVideo_ZHandler")]
		public virtual unsafe void DisplayLocalVideo (bool state)
		{
			// One Z slot for the boolean; the void invoke matches the trailing V.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("displayLocalVideo.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnable3GppTags_ZHandler ()
		{
			if (cb_enable3GppTags_Z == null)
				cb_enable3GppTags_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_Enable3GppTags_Z);
			return cb_enable3GppTags_Z;
		}

		/// <summary>
		/// Like enableAudioQos, and unlike enableAEC, enableAGC and enableANS, enable3GppTags
		/// returns an int, so this callback hands a value back to Java.
		/// </summary>
		static int n_Enable3GppTags_Z (IntPtr jnienv, IntPtr native__this, bool enable)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.Enable3GppTags (enable);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enable3GppTags' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enable3GppTags", "(Z)I", "GetEnable3GppTags_ZHandler")]
		public virtual unsafe int Enable3GppTags (bool enable)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (enable);
			// The Java int is returned without being inspected.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enable3GppTags.(Z)I", this, __args);
		}

#pragma warning disable 0169
		/// <summary>
		/// The AEC, AGC, ANS and CNG getters share one delegate shape: a boolean in and nothing
		/// out.
		/// </summary>
		static Delegate GetEnableAEC_ZHandler ()
		{
			if (cb_enableAEC_Z == null)
				cb_enableAEC_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableAEC_Z);
			return cb_enableAEC_Z;
		}

		static void n_EnableAEC_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableAEC (state);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableAEC' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableAEC", "(Z)V", "GetEnableAEC_ZHandler")]
		public virtual unsafe void EnableAEC (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			// Descriptor (Z)V: one boolean, no result.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableAEC.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableAGC_ZHandler ()
		{
			if (cb_enableAGC_Z == null)
				cb_enableAGC_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableAGC_Z);
			return cb_enableAGC_Z;
		}

		static void n_EnableAGC_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableAGC (state);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableAGC' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableAGC", "(Z)V", "GetEnableAGC_ZHandler")]
		public virtual unsafe void EnableAGC (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			// Same single-boolean void call as EnableAEC, keyed by enableAGC.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableAGC.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableANS_ZHandler ()
		{
			if (cb_enableANS_Z == null)
				cb_enableANS_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableANS_Z);
			return cb_enableANS_Z;
		}

		static void n_EnableANS_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableANS (state);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableANS' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableANS", "(Z)V", "GetEnableANS_ZHandler")]
		public virtual unsafe void EnableANS (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			// Same single-boolean void call, keyed by enableANS.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableANS.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableAudioQos_ZHandler ()
		{
			if (cb_enableAudioQos_Z == null)
				cb_enableAudioQos_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_I) n_EnableAudioQos_Z);
			return cb_enableAudioQos_Z;
		}

		static int n_EnableAudioQos_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			int __ret = __this.EnableAudioQos (state);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableAudioQos' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableAudioQos", "(Z)I", "GetEnableAudioQos_ZHandler")]
		public virtual unsafe int EnableAudioQos (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			// The Int32 invoke follows from the trailing I, and the result is returned as is.
			return _members.InstanceMethods.InvokeVirtualInt32Method ("enableAudioQos.(Z)I", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableAudioStreamCallback_JZIHandler ()
		{
			if (cb_enableAudioStreamCallback_JZI == null)
				cb_enableAudioStreamCallback_JZI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZI_V) n_EnableAudioStreamCallback_JZI);
			return cb_enableAudioStreamCallback_JZI;
		}

		/// <summary>
		/// The session id, flag and mode all arrive as plain JNI values, so no references need
		/// conversion.
		/// </summary>
		static void n_EnableAudioStreamCallback_JZI (IntPtr jnienv, IntPtr native__this, long sessionId, bool enable, int enum_audioCallbackMode)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableAudioStreamCallback (sessionId, enable, enum_audioCallbackMode);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableAudioStreamCallback' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='boolean'] and parameter[3][@type='int']]"
		[Register ("enableAudioStreamCallback", "(JZI)V", "GetEnableAudioStreamCallback_JZIHandler")]
		public virtual unsafe void EnableAudioStreamCallback (long sessionId, bool enable, int enum_audioCallbackMode)
		{
			// Slots follow (JZI): long session id, boolean, then the int mode.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (enable);
			__args [2] = new JniArgumentValue (enum_audioCallbackMode);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableAudioStreamCallback.(JZI)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableAutoCheckMwi_ZHandler ()
		{
			if (cb_enableAutoCheckMwi_Z == null)
				cb_enableAutoCheckMwi_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableAutoCheckMwi_Z);
			return cb_enableAutoCheckMwi_Z;
		}

		static void n_EnableAutoCheckMwi_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableAutoCheckMwi (state);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableAutoCheckMwi' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableAutoCheckMwi", "(Z)V", "GetEnableAutoCheckMwi_ZHandler")]
		public virtual unsafe void EnableAutoCheckMwi (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			// Single boolean, void result.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableAutoCheckMwi.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableCNG_ZHandler ()
		{
			if (cb_enableCNG_Z == null)
				cb_enableCNG_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_EnableCNG_Z);
			return cb_enableCNG_Z;
		}

		static void n_EnableCNG_Z (IntPtr jnienv, IntPtr native__this, bool state)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EnableCNG (state);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='enableCNG' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableCNG", "(Z)V", "GetEnableCNG_ZHandler")]
		public virtual unsafe void EnableCNG (bool state)
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (state);
			// Single boolean, void result, keyed by enableCNG.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("enableCNG.(Z)V", this, __args);
		}

#pragma warning disable 0169
		static Delegate GetEnableCallForward_ZLjava_lang_String_Handler ()
		{
			if (cb_enableCallForward_ZLjava_lang_String_ == null)
				cb_enableCallForward_ZLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZL_I) n_EnableCallForward_ZLjava_lang_String_);
			return cb_enableCallForward_ZLjava_lang_String_;
		}

		/// <summary>
		/// forBusyOnly arrives as a boolean, and forwardTo as a Java string reference that must be
		/// converted before the call.
		/// </summary>
		static int n_EnableCallForward_ZLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, bool forBusyOnly, IntPtr native_forwardTo)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer keeps the Java string reference owned by the caller, so it is not
			// released here.
			string? forwardTo = JNIEnv.GetString (native_forwardTo, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual EnableCallForward, so a managed override receives Java's
			// call, and its int result is returned to Java.
			int __ret = __this.EnableCallForward (forBusyOnly, forwardTo);
			return __ret;
		}
#pragma warning restore 0169
	}
}
