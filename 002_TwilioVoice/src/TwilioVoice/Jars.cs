/*
 * Wraps three Java audio interfaces (the full audio device, its capturer half and its renderer
 * half) as managed peers, so managed code can call a Java object that implements them and Java can
 * call back into managed implementations. Each invoker checks at construction that the handle is
 * an instance of its interface, then keeps the object's runtime class as a global reference.
 * Outgoing calls look up a JNI method ID against that class on first use, cache it per instance,
 * and invoke it on Handle. The static n_ methods carry calls the other way: each resolves the
 * managed peer from the incoming handle without taking ownership and forwards to the matching
 * interface member, while the Get...Handler methods build and keep the delegate for it.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='AudioDevice']"
	[Register ("com/twilio/voice/AudioDevice", DoNotGenerateAcw=true)]
	internal class IAudioDeviceInvoker : global::Java.Lang.Object, IAudioDevice {

		/// <summary>
		/// Global reference to the wrapped instance's runtime class, not the interface class. Every
		/// method ID in this invoker is looked up against it, and it stays usable until Dispose
		/// deletes it and resets it to zero.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The interface's own class, read from _members. Validate tests instance-of against this
		/// class, whereas method lookups use class_ref.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// This will always return a non-null value. It is the caller's responsibility
		// to perform a Java cast on the returned value if necessary.
		public static  TwilioVoice.IAudioDevice GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base-constructor argument, so it executes before the base constructor. A
		/// handle whose object does not implement the interface throws InvalidCastException naming
		/// the object's actual Java class, and no peer is built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.twilio.voice.AudioDevice"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after the delete makes a repeated Dispose skip the delete instead
			// of freeing the same global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
/// <summary>
/// Static per-type member table bound to the Java interface name, created once and shared by all
/// instances. java_class_ref, JniPeerMembers and ThresholdType all read from it.
/// </summary>
static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/AudioDevice", typeof (IAudioDeviceInvoker));

		public IAudioDeviceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame.
			// It is promoted to a global one for later calls, and the local one is freed at once
			// so local references do not pile up.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of getCapturerFormat, built on the first request and
		/// reused afterwards. Holding it in a static field keeps it reachable for as long as native
		/// code may call through it.
		/// </summary>
		static Delegate cb_getCapturerFormat;
#pragma warning disable 0169
		static Delegate GetGetCapturerFormatHandler ()
		{
			if (cb_getCapturerFormat == null)
				cb_getCapturerFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCapturerFormat);
			return cb_getCapturerFormat;
		}

		/// <summary>
		/// The peer is looked up with DoNotTransfer because the incoming reference belongs to the
		/// JNI caller. The managed AudioFormat result is turned into a new local handle that Java
		/// receives as the return value.
		/// </summary>
		static IntPtr n_GetCapturerFormat (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CapturerFormat);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache where zero means not yet looked up. The first call pays for GetMethodID,
		/// and later calls on this instance reuse the ID.
		/// </summary>
		IntPtr id_getCapturerFormat;
		public TwilioVoice.AudioFormat CapturerFormat {
			get {
				if (id_getCapturerFormat == IntPtr.Zero)
					id_getCapturerFormat = JNIEnv.GetMethodID (class_ref, "getCapturerFormat", "()Lcom/twilio/voice/AudioFormat;");
				// CallObjectMethod returns a new local reference. TransferLocalRef hands it to the
				// AudioFormat wrapper, so that wrapper, not this getter, is responsible for
				// releasing it.
				return global::Java.Lang.Object.GetObject<TwilioVoice.AudioFormat> (JNIEnv.CallObjectMethod  (Handle, id_getCapturerFormat), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_onInitCapturer;
#pragma warning disable 0169
		static Delegate GetOnInitCapturerHandler ()
		{
			if (cb_onInitCapturer == null)
				cb_onInitCapturer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnInitCapturer);
			return cb_onInitCapturer;
		}

		static bool n_OnInitCapturer (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnInitCapturer ();
		}
#pragma warning restore 0169

		IntPtr id_onInitCapturer;
		public bool OnInitCapturer ()
		{
			if (id_onInitCapturer == IntPtr.Zero)
				id_onInitCapturer = JNIEnv.GetMethodID (class_ref, "onInitCapturer", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onInitCapturer);
		}

		static Delegate cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
#pragma warning disable 0169
		static Delegate GetOnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_Handler ()
		{
			if (cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ == null)
				cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_);
			return cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
		}

		static bool n_OnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioDeviceContext)
		{
			global::TwilioVoice.IAudioDevice __this = global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The context handle is also wrapped without transfer, so the wrapper does not release
			// a reference owned by the Java caller's frame.
			global::TwilioVoice.AudioDeviceContext audioDeviceContext = global::Java.Lang.Object.GetObject<TwilioVoice.AudioDeviceContext> (native_audioDeviceContext, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.OnStartCapturing (audioDeviceContext);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
		public unsafe bool OnStartCapturing (TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			if (id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ == IntPtr.Zero)
				id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ = JNIEnv.GetMethodID (class_ref, "onStartCapturing", "(Lcom/twilio/voice/AudioDeviceContext;)Z");
			// One stack-allocated JValue holds the single argument. A null context is passed as a
			// zero handle, which Java receives as null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (audioDeviceContext == null ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
			return JNIEnv.CallBooleanMethod (Handle, id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_, __args);
		}

		static Delegate cb_onStopCapturing;
#pragma warning disable 0169
		static Delegate GetOnStopCapturingHandler ()
		{
			if (cb_onStopCapturing == null)
				cb_onStopCapturing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnStopCapturing);
			return cb_onStopCapturing;
		}

		static bool n_OnStopCapturing (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnStopCapturing ();
		}
#pragma warning restore 0169

		IntPtr id_onStopCapturing;
		public bool OnStopCapturing ()
		{
			if (id_onStopCapturing == IntPtr.Zero)
				id_onStopCapturing = JNIEnv.GetMethodID (class_ref, "onStopCapturing", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onStopCapturing);
		}

		static Delegate cb_getRendererFormat;
#pragma warning disable 0169
		static Delegate GetGetRendererFormatHandler ()
		{
			if (cb_getRendererFormat == null)
				cb_getRendererFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRendererFormat);
			return cb_getRendererFormat;
		}

		static IntPtr n_GetRendererFormat (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RendererFormat);
		}
#pragma warning restore 0169

		IntPtr id_getRendererFormat;
		public TwilioVoice.AudioFormat RendererFormat {
			get {
				if (id_getRendererFormat == IntPtr.Zero)
					id_getRendererFormat = JNIEnv.GetMethodID (class_ref, "getRendererFormat", "()Lcom/twilio/voice/AudioFormat;");
				return global::Java.Lang.Object.GetObject<TwilioVoice.AudioFormat> (JNIEnv.CallObjectMethod  (Handle, id_getRendererFormat), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_onInitRenderer;
#pragma warning disable 0169
		static Delegate GetOnInitRendererHandler ()
		{
			if (cb_onInitRenderer == null)
				cb_onInitRenderer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnInitRenderer);
			return cb_onInitRenderer;
		}

		static bool n_OnInitRenderer (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnInitRenderer ();
		}
#pragma warning restore 0169

		IntPtr id_onInitRenderer;
		/// <summary>
		/// The renderer calls here repeat the capturer sequence of init, start with a context, then
		/// stop. Each has its own cached method ID, because an ID belongs to one method name and
		/// signature.
		/// </summary>
		public bool OnInitRenderer ()
		{
			if (id_onInitRenderer == IntPtr.Zero)
				id_onInitRenderer = JNIEnv.GetMethodID (class_ref, "onInitRenderer", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onInitRenderer);
		}

		static Delegate cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
#pragma warning disable 0169
		static Delegate GetOnStartRendering_Lcom_twilio_voice_AudioDeviceContext_Handler ()
		{
			if (cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ == null)
				cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnStartRendering_Lcom_twilio_voice_AudioDeviceContext_);
			return cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
		}

		static bool n_OnStartRendering_Lcom_twilio_voice_AudioDeviceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioDeviceContext)
		{
			global::TwilioVoice.IAudioDevice __this = global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::TwilioVoice.AudioDeviceContext audioDeviceContext = global::Java.Lang.Object.GetObject<TwilioVoice.AudioDeviceContext> (native_audioDeviceContext, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.OnStartRendering (audioDeviceContext);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
		public unsafe bool OnStartRendering (TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			if (id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ == IntPtr.Zero)
				id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ = JNIEnv.GetMethodID (class_ref, "onStartRendering", "(Lcom/twilio/voice/AudioDeviceContext;)Z");
			JValue* __args = stackalloc JValue [1];
			// Only the context's Handle is passed, with no ownership transfer, so the caller's
			// AudioDeviceContext keeps its own reference during and after the call.
			__args [0] = new JValue (audioDeviceContext == null ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
			return JNIEnv.CallBooleanMethod (Handle, id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_, __args);
		}

		static Delegate cb_onStopRendering;
#pragma warning disable 0169
		static Delegate GetOnStopRenderingHandler ()
		{
			if (cb_onStopRendering == null)
				cb_onStopRendering = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnStopRendering);
			return cb_onStopRendering;
		}

		static bool n_OnStopRendering (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDevice> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnStopRendering ();
		}
#pragma warning restore 0169

		IntPtr id_onStopRendering;
		public bool OnStopRendering ()
		{
			if (id_onStopRendering == IntPtr.Zero)
				id_onStopRendering = JNIEnv.GetMethodID (class_ref, "onStopRendering", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onStopRendering);
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='AudioDeviceCapturer']"
	[Register ("com/twilio/voice/AudioDeviceCapturer", DoNotGenerateAcw=true)]
	internal class IAudioDeviceCapturerInvoker : global::Java.Lang.Object, IAudioDeviceCapturer {

		/// <summary>
		/// Plays the same role as in IAudioDeviceInvoker but is scoped to the capturer interface.
		/// Only the capturer format and the capture start, init and stop calls exist in this
		/// invoker.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// This will always return a non-null value. It is the caller's responsibility
		// to perform a Java cast on the returned value if necessary.
		public static  TwilioVoice.IAudioDeviceCapturer GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceCapturer> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// The check is against the capturer interface, so an object that implements only the
			// renderer interface is rejected here.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.twilio.voice.AudioDeviceCapturer"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/AudioDeviceCapturer", typeof (IAudioDeviceCapturerInvoker));

		public IAudioDeviceCapturerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// This is the same local-to-global promotion as in the full-device invoker. The global
			// reference must outlive the constructor because every later GetMethodID call reads
			// it.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getCapturerFormat;
#pragma warning disable 0169
		static Delegate GetGetCapturerFormatHandler ()
		{
			if (cb_getCapturerFormat == null)
				cb_getCapturerFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCapturerFormat);
			return cb_getCapturerFormat;
		}

		static IntPtr n_GetCapturerFormat (IntPtr jnienv, IntPtr native__this)
		{
			// Resolves the peer as the capturer interface rather than the full device interface
			// before reading CapturerFormat.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CapturerFormat);
		}
#pragma warning restore 0169

		IntPtr id_getCapturerFormat;
		public TwilioVoice.AudioFormat CapturerFormat {
			get {
				if (id_getCapturerFormat == IntPtr.Zero)
					id_getCapturerFormat = JNIEnv.GetMethodID (class_ref, "getCapturerFormat", "()Lcom/twilio/voice/AudioFormat;");
				return global::Java.Lang.Object.GetObject<TwilioVoice.AudioFormat> (JNIEnv.CallObjectMethod  (Handle, id_getCapturerFormat), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_onInitCapturer;
#pragma warning disable 0169
		static Delegate GetOnInitCapturerHandler ()
		{
			if (cb_onInitCapturer == null)
				cb_onInitCapturer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnInitCapturer);
			return cb_onInitCapturer;
		}

		static bool n_OnInitCapturer (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnInitCapturer ();
		}
#pragma warning restore 0169

		IntPtr id_onInitCapturer;
		public bool OnInitCapturer ()
		{
			if (id_onInitCapturer == IntPtr.Zero)
				id_onInitCapturer = JNIEnv.GetMethodID (class_ref, "onInitCapturer", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onInitCapturer);
		}

		static Delegate cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
#pragma warning disable 0169
		static Delegate GetOnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_Handler ()
		{
			if (cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ == null)
				cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_);
			return cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
		}

		static bool n_OnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioDeviceContext)
		{
			global::TwilioVoice.IAudioDeviceCapturer __this = global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::TwilioVoice.AudioDeviceContext audioDeviceContext = global::Java.Lang.Object.GetObject<TwilioVoice.AudioDeviceContext> (native_audioDeviceContext, JniHandleOwnership.DoNotTransfer);
			// The managed bool result is returned straight to Java as the result of the Java call.
			bool __ret = __this.OnStartCapturing (audioDeviceContext);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
		public unsafe bool OnStartCapturing (TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			// The signature string must match the Java method exactly, including the context
			// parameter type, or the lookup fails.
			if (id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ == IntPtr.Zero)
				id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ = JNIEnv.GetMethodID (class_ref, "onStartCapturing", "(Lcom/twilio/voice/AudioDeviceContext;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (audioDeviceContext == null ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
			return JNIEnv.CallBooleanMethod (Handle, id_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_, __args);
		}

		static Delegate cb_onStopCapturing;
#pragma warning disable 0169
		static Delegate GetOnStopCapturingHandler ()
		{
			if (cb_onStopCapturing == null)
				cb_onStopCapturing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnStopCapturing);
			return cb_onStopCapturing;
		}

		static bool n_OnStopCapturing (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnStopCapturing ();
		}
#pragma warning restore 0169

		IntPtr id_onStopCapturing;
		public bool OnStopCapturing ()
		{
			if (id_onStopCapturing == IntPtr.Zero)
				id_onStopCapturing = JNIEnv.GetMethodID (class_ref, "onStopCapturing", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onStopCapturing);
		}

	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='AudioDeviceRenderer']"
	[Register ("com/twilio/voice/AudioDeviceRenderer", DoNotGenerateAcw=true)]
	internal class IAudioDeviceRendererInvoker : global::Java.Lang.Object, IAudioDeviceRenderer {

		/// <summary>
		/// Renderer-only counterpart that carries the renderer format and the rendering start, init
		/// and stop calls, with no capturer members.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// This will always return a non-null value. It is the caller's responsibility
		// to perform a Java cast on the returned value if necessary.
		public static  TwilioVoice.IAudioDeviceRenderer GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceRenderer> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// On failure, the message pairs the object's actual Java class name with the renderer
			// interface name.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.twilio.voice.AudioDeviceRenderer"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/AudioDeviceRenderer", typeof (IAudioDeviceRendererInvoker));

		public IAudioDeviceRendererInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Built once per type on the first request and shared by every renderer invoker instance,
		/// since the field is static.
		/// </summary>
		static Delegate cb_getRendererFormat;
#pragma warning disable 0169
		static Delegate GetGetRendererFormatHandler ()
		{
			if (cb_getRendererFormat == null)
				cb_getRendererFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRendererFormat);
			return cb_getRendererFormat;
		}

		static IntPtr n_GetRendererFormat (IntPtr jnienv, IntPtr native__this)
		{
			// The local handle returned here is the value Java's getRendererFormat call receives.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RendererFormat);
		}
#pragma warning restore 0169

		IntPtr id_getRendererFormat;
		public TwilioVoice.AudioFormat RendererFormat {
			get {
				if (id_getRendererFormat == IntPtr.Zero)
					id_getRendererFormat = JNIEnv.GetMethodID (class_ref, "getRendererFormat", "()Lcom/twilio/voice/AudioFormat;");
				return global::Java.Lang.Object.GetObject<TwilioVoice.AudioFormat> (JNIEnv.CallObjectMethod  (Handle, id_getRendererFormat), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_onInitRenderer;
#pragma warning disable 0169
		static Delegate GetOnInitRendererHandler ()
		{
			if (cb_onInitRenderer == null)
				cb_onInitRenderer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnInitRenderer);
			return cb_onInitRenderer;
		}

		static bool n_OnInitRenderer (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnInitRenderer ();
		}
#pragma warning restore 0169

		IntPtr id_onInitRenderer;
		public bool OnInitRenderer ()
		{
			if (id_onInitRenderer == IntPtr.Zero)
				id_onInitRenderer = JNIEnv.GetMethodID (class_ref, "onInitRenderer", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_onInitRenderer);
		}

		static Delegate cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
#pragma warning disable 0169
		static Delegate GetOnStartRendering_Lcom_twilio_voice_AudioDeviceContext_Handler ()
		{
			if (cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ == null)
				cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnStartRendering_Lcom_twilio_voice_AudioDeviceContext_);
			return cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
		}

		static bool n_OnStartRendering_Lcom_twilio_voice_AudioDeviceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioDeviceContext)
		{
			global::TwilioVoice.IAudioDeviceRenderer __this = global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both the peer and the context are resolved without transfer, so neither wrapper
			// releases the caller's references.
			global::TwilioVoice.AudioDeviceContext audioDeviceContext = global::Java.Lang.Object.GetObject<TwilioVoice.AudioDeviceContext> (native_audioDeviceContext, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.OnStartRendering (audioDeviceContext);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
		public unsafe bool OnStartRendering (TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			if (id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ == IntPtr.Zero)
				id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ = JNIEnv.GetMethodID (class_ref, "onStartRendering", "(Lcom/twilio/voice/AudioDeviceContext;)Z");
			// As in the capturer path, one stack slot carries the context. A null context becomes
			// a zero handle.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (audioDeviceContext == null ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
			return JNIEnv.CallBooleanMethod (Handle, id_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_, __args);
		}

		static Delegate cb_onStopRendering;
#pragma warning disable 0169
		static Delegate GetOnStopRenderingHandler ()
		{
			if (cb_onStopRendering == null)
				cb_onStopRendering = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnStopRendering);
			return cb_onStopRendering;
		}

		static bool n_OnStopRendering (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<TwilioVoice.IAudioDeviceRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).OnStopRendering ();
		}
#pragma warning restore 0169

		IntPtr id_onStopRendering;
		public bool OnStopRendering ()
		{
			if (id_onStopRendering == IntPtr.Zero)
				id_onStopRendering = JNIEnv.GetMethodID (class_ref, "onStopRendering", "()Z");
			// The stop-rendering result comes straight from Java. The method ID lookup happens
			// only on the first call on each invoker instance.
			return JNIEnv.CallBooleanMethod (Handle, id_onStopRendering);
		}

	}
}
