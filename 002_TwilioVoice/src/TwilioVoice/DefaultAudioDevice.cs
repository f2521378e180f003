/*
 * Wraps a Java audio-device class so C# code can create it, call its methods, and override them in
 * subclasses. Calls outward go through a static peer-member table, which finds each Java method by
 * name and JNI signature and converts arguments and results. Calls inward come from Java through
 * the static n_ methods. Each one is reached through a delegate that its Get...Handler method
 * creates lazily and caches, and that handler is named in the method's Register attribute. The n_
 * method finds the managed object behind the Java reference and calls the virtual C# member, so a
 * C# override runs when Java calls the method.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']"
	[global::Android.Runtime.Register ("com/twilio/voice/DefaultAudioDevice", DoNotGenerateAcw=true)]
	public class DefaultAudioDevice : global::Java.Lang.Object, global::TwilioVoice.IAudioDevice {
		/// <summary>
		/// The JNI class reference for the Java type, taken from the shared member table.
		/// </summary>
		internal new static nint class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// The runtime reads this table to resolve method IDs for this wrapper; it is hidden from
		/// debugger and editor listings because callers never use it directly.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType below, this tells the invoke helpers which class declares
		/// these methods. A call on a managed subclass is then sent non-virtually to this Java
		/// class, so base calls in overrides reach the Java code instead of coming back into the
		/// override.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type that counts as "not a subclass"; only instances whose runtime type
		/// differs get the non-virtual dispatch described above.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java object has to be wrapped; transfer says whether the wrapper
		/// takes over the given reference.
		/// </summary>
		protected DefaultAudioDevice (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared by every call in this class; it caches method IDs by the name-plus-signature
		/// strings used in each __id constant.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/twilio/voice/DefaultAudioDevice", typeof (DefaultAudioDevice));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/constructor[@name='DefaultAudioDevice' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DefaultAudioDevice () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be set here when the Java side created this object first and is
			// only now binding its managed peer; building a second Java instance would be wrong in
			// that case.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// Passing GetType() instead of the declared type lets a managed subclass get an
			// instance of its own Java peer class, which routes overridden methods back to C#.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Takes ownership of the local reference returned by the create step so the wrapper
			// holds it past this call.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object allocated above; this must come
			// after SetHandle so the handle is in place.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		#pragma warning restore 0169

		/// <summary>
		/// Cached so that at most one delegate exists for this callback; it stays null until Java
		/// first needs the override hook.
		/// </summary>
		static Delegate? cb_getCapturerFormat;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on the getter below; the runtime calls it when binding a
		/// subclass that overrides CapturerFormat.
		/// </summary>
		static Delegate GetGetCapturerFormatHandler ()
		{
			if (cb_getCapturerFormat == null)
				cb_getCapturerFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCapturerFormat);
			return cb_getCapturerFormat;
		}

		/// <summary>
		/// Entry point for Java calls. It resolves the managed peer without taking the reference,
		/// because Java still owns native__this, and reads the virtual property so an override
		/// runs.
		/// </summary>
		static global::System.IntPtr n_GetCapturerFormat (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed result into a fresh local reference for Java to own and
			// release.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.CapturerFormat);
		}
#pragma warning restore 0169

		/// <summary>
		/// Null when the Java getter returns null, since wrapping a zero handle produces no object.
		/// </summary>
		public virtual unsafe global::TwilioVoice.AudioFormat? CapturerFormat {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='getCapturerFormat' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCapturerFormat", "()Lcom/twilio/voice/AudioFormat;", "GetGetCapturerFormatHandler")]
			get {
				const string __id = "getCapturerFormat.()Lcom/twilio/voice/AudioFormat;";

				// InvokeVirtual applies the threshold rule above: a normal virtual call for this
				// exact type, a non-virtual call to the Java method for subclasses.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets the returned wrapper take over, and then release, the
				// local reference the call produced.
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.AudioFormat> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getRendererFormat;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds and caches the inbound delegate for the renderer-format getter, mirroring
		/// the capturer version.
		/// </summary>
		static Delegate GetGetRendererFormatHandler ()
		{
			if (cb_getRendererFormat == null)
				cb_getRendererFormat = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRendererFormat);
			return cb_getRendererFormat;
		}

		/// <summary>
		/// Same peer lookup as the capturer callback; the override, if any, decides the result
		/// returned to Java.
		/// </summary>
		static global::System.IntPtr n_GetRendererFormat (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.RendererFormat);
		}
#pragma warning restore 0169

		/// <summary>
		/// Nullable for the same reason as CapturerFormat: a null Java result comes back as null.
		/// </summary>
		public virtual unsafe global::TwilioVoice.AudioFormat? RendererFormat {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='getRendererFormat' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getRendererFormat", "()Lcom/twilio/voice/AudioFormat;", "GetGetRendererFormatHandler")]
			get {
				const string __id = "getRendererFormat.()Lcom/twilio/voice/AudioFormat;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::TwilioVoice.AudioFormat> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_onInitCapturer;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type encodes the shape of the Java method: environment and this pointers
		/// in, boolean out.
		/// </summary>
		static Delegate GetOnInitCapturerHandler ()
		{
			if (cb_onInitCapturer == null)
				cb_onInitCapturer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnInitCapturer);
			return cb_onInitCapturer;
		}

		/// <summary>
		/// Java calls this when the capturer initializes; the boolean from the virtual method goes
		/// straight back as the Java return value.
		/// </summary>
		static bool n_OnInitCapturer (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.OnInitCapturer ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='onInitCapturer' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onInitCapturer", "()Z", "GetOnInitCapturerHandler")]
		public virtual unsafe bool OnInitCapturer ()
		{
			const string __id = "onInitCapturer.()Z";

			// No arguments, so null is passed in place of an argument array; the Java boolean
			// comes back as a C# bool.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_onInitRenderer;
#pragma warning disable 0169
		/// <summary>
		/// Cached inbound hook for onInitRenderer, built the first time the runtime asks for it.
		/// </summary>
		static Delegate GetOnInitRendererHandler ()
		{
			if (cb_onInitRenderer == null)
				cb_onInitRenderer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnInitRenderer);
			return cb_onInitRenderer;
		}

		/// <summary>
		/// Forwards the Java call to the virtual C# method so a subclass override handles renderer
		/// initialization.
		/// </summary>
		static bool n_OnInitRenderer (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.OnInitRenderer ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='onInitRenderer' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onInitRenderer", "()Z", "GetOnInitRendererHandler")]
		public virtual unsafe bool OnInitRenderer ()
		{
			// The name and "()Z" signature must match the Java method exactly, or the method-ID
			// lookup fails at call time.
			const string __id = "onInitRenderer.()Z";

			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
#pragma warning disable 0169
		/// <summary>
		/// This handler's delegate type adds one object-reference parameter for the context.
		/// </summary>
		static Delegate GetOnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_Handler ()
		{
			if (cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ == null)
				cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_);
			return cb_onStartCapturing_Lcom_twilio_voice_AudioDeviceContext_;
		}

		/// <summary>
		/// Both the object and the context argument are resolved with DoNotTransfer, because the
		/// local references belong to the Java caller for the length of the call.
		/// </summary>
		static bool n_OnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioDeviceContext)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The null-forgiving operators only silence nullable warnings; if Java passes null,
			// the override receives null.
			global::TwilioVoice.AudioDeviceContext? audioDeviceContext = global::Java.Lang.Object.GetObject<global::TwilioVoice.AudioDeviceContext> (native_audioDeviceContext, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.OnStartCapturing (audioDeviceContext!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='onStartCapturing' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.AudioDeviceContext']]"
		[global::Android.Runtime.Register ("onStartCapturing", "(Lcom/twilio/voice/AudioDeviceContext;)Z", "GetOnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_Handler")]
		public virtual unsafe bool OnStartCapturing (global::TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			// The signature takes one context object and returns a boolean.
			const string __id = "onStartCapturing.(Lcom/twilio/voice/AudioDeviceContext;)Z";
			// The try/finally guarantees the KeepAlive call runs even if the Java method throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context goes to Java as a null reference; otherwise the wrapper's current
				// handle is passed.
				__args [0] = new JniArgumentValue ((audioDeviceContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);

				// Subject to the same virtual or non-virtual dispatch as the other InvokeVirtual
				// calls.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps the context wrapper reachable until Java has returned, so its handle
				// cannot be finalized mid-call.
				global::System.GC.KeepAlive (audioDeviceContext);
			}
		}

		static Delegate? cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily built inbound hook for onStartRendering, the same shape as the capturing one.
		/// </summary>
		static Delegate GetOnStartRendering_Lcom_twilio_voice_AudioDeviceContext_Handler ()
		{
			if (cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ == null)
				cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnStartRendering_Lcom_twilio_voice_AudioDeviceContext_);
			return cb_onStartRendering_Lcom_twilio_voice_AudioDeviceContext_;
		}

		/// <summary>
		/// Resolves both references without taking ownership, then calls the virtual method so an
		/// override handles the start of rendering.
		/// </summary>
		static bool n_OnStartRendering_Lcom_twilio_voice_AudioDeviceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioDeviceContext)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::TwilioVoice.AudioDeviceContext? audioDeviceContext = global::Java.Lang.Object.GetObject<global::TwilioVoice.AudioDeviceContext> (native_audioDeviceContext, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.OnStartRendering (audioDeviceContext!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='onStartRendering' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.AudioDeviceContext']]"
		[global::Android.Runtime.Register ("onStartRendering", "(Lcom/twilio/voice/AudioDeviceContext;)Z", "GetOnStartRendering_Lcom_twilio_voice_AudioDeviceContext_Handler")]
		public virtual unsafe bool OnStartRendering (global::TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			// The argument handling below matches OnStartCapturing, so a change to one should be
			// made to both.
			const string __id = "onStartRendering.(Lcom/twilio/voice/AudioDeviceContext;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((audioDeviceContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);

				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (audioDeviceContext);
			}
		}

		static Delegate? cb_onStopCapturing;
#pragma warning disable 0169
		/// <summary>
		/// Cached inbound hook for onStopCapturing; created on first request and reused afterwards.
		/// </summary>
		static Delegate GetOnStopCapturingHandler ()
		{
			if (cb_onStopCapturing == null)
				cb_onStopCapturing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnStopCapturing);
			return cb_onStopCapturing;
		}

		/// <summary>
		/// Java's stop request lands here and its boolean result comes from the C# virtual method.
		/// </summary>
		static bool n_OnStopCapturing (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.OnStopCapturing ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='onStopCapturing' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onStopCapturing", "()Z", "GetOnStopCapturingHandler")]
		public virtual unsafe bool OnStopCapturing ()
		{
			const string __id = "onStopCapturing.()Z";

			// No arguments are needed, so no stack array is allocated and null is passed instead.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_onStopRendering;
#pragma warning disable 0169
		/// <summary>
		/// Cached inbound hook for onStopRendering.
		/// </summary>
		static Delegate GetOnStopRenderingHandler ()
		{
			if (cb_onStopRendering == null)
				cb_onStopRendering = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_OnStopRendering);
			return cb_onStopRendering;
		}

		/// <summary>
		/// Forwards Java's stop-rendering call to the virtual C# method so an override can replace
		/// the Java behavior.
		/// </summary>
		static bool n_OnStopRendering (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.OnStopRendering ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='onStopRendering' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onStopRendering", "()Z", "GetOnStopRenderingHandler")]
		public virtual unsafe bool OnStopRendering ()
		{
			const string __id = "onStopRendering.()Z";

			// The boolean returned by the Java method is passed through unchanged.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_setUseHardwareAcousticEchoCanceler_Z;
#pragma warning disable 0169
		/// <summary>
		/// The delegate shape takes a boolean parameter and returns nothing.
		/// </summary>
		static Delegate GetSetUseHardwareAcousticEchoCanceler_ZHandler ()
		{
			if (cb_setUseHardwareAcousticEchoCanceler_Z == null)
				cb_setUseHardwareAcousticEchoCanceler_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetUseHardwareAcousticEchoCanceler_Z);
			return cb_setUseHardwareAcousticEchoCanceler_Z;
		}

		/// <summary>
		/// The Java boolean comes in already converted to a C# bool and is forwarded to the virtual
		/// setter.
		/// </summary>
		static void n_SetUseHardwareAcousticEchoCanceler_Z (IntPtr jnienv, IntPtr native__this, bool useHardwareAcousticEchoCanceler)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetUseHardwareAcousticEchoCanceler (useHardwareAcousticEchoCanceler);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='setUseHardwareAcousticEchoCanceler' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setUseHardwareAcousticEchoCanceler", "(Z)V", "GetSetUseHardwareAcousticEchoCanceler_ZHandler")]
		public virtual unsafe void SetUseHardwareAcousticEchoCanceler (bool useHardwareAcousticEchoCanceler)
		{
			const string __id = "setUseHardwareAcousticEchoCanceler.(Z)V";

			// Only a value-type argument is passed here, so unlike the context methods no
			// KeepAlive or try/finally is needed.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The bool is stored as a JNI boolean in the single argument slot.
			__args [0] = new JniArgumentValue (useHardwareAcousticEchoCanceler);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setUseHardwareNoiseSuppressor_Z;
#pragma warning disable 0169
		static Delegate GetSetUseHardwareNoiseSuppressor_ZHandler ()
		{
			// Cached inbound hook for setUseHardwareNoiseSuppressor.
			if (cb_setUseHardwareNoiseSuppressor_Z == null)
				cb_setUseHardwareNoiseSuppressor_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetUseHardwareNoiseSuppressor_Z);
			return cb_setUseHardwareNoiseSuppressor_Z;
		}

		/// <summary>
		/// Resolves the managed peer and passes the flag on so a C# override can intercept the
		/// setting.
		/// </summary>
		static void n_SetUseHardwareNoiseSuppressor_Z (IntPtr jnienv, IntPtr native__this, bool useHardwareNoiseSuppressor)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetUseHardwareNoiseSuppressor (useHardwareNoiseSuppressor);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='setUseHardwareNoiseSuppressor' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setUseHardwareNoiseSuppressor", "(Z)V", "GetSetUseHardwareNoiseSuppressor_ZHandler")]
		public virtual unsafe void SetUseHardwareNoiseSuppressor (bool useHardwareNoiseSuppressor)
		{
			const string __id = "setUseHardwareNoiseSuppressor.(Z)V";

			// One slot holding the flag, matching the "(Z)V" signature.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (useHardwareNoiseSuppressor);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_useHardwareAcousticEchoCanceler;
#pragma warning disable 0169
		static Delegate GetUseHardwareAcousticEchoCancelerHandler ()
		{
			// Cached inbound hook for the echo-canceler query.
			if (cb_useHardwareAcousticEchoCanceler == null)
				cb_useHardwareAcousticEchoCanceler = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_UseHardwareAcousticEchoCanceler);
			return cb_useHardwareAcousticEchoCanceler;
		}

		/// <summary>
		/// Returns the result of the virtual query, so an override's answer is what Java sees.
		/// </summary>
		static bool n_UseHardwareAcousticEchoCanceler (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.UseHardwareAcousticEchoCanceler ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='useHardwareAcousticEchoCanceler' and count(parameter)=0]"
		[global::Android.Runtime.Register ("useHardwareAcousticEchoCanceler", "()Z", "GetUseHardwareAcousticEchoCancelerHandler")]
		public virtual unsafe bool UseHardwareAcousticEchoCanceler ()
		{
			const string __id = "useHardwareAcousticEchoCanceler.()Z";

			// Reads the Java value; this setting is changed through
			// SetUseHardwareAcousticEchoCanceler above.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_useHardwareNoiseSuppressor;
#pragma warning disable 0169
		static Delegate GetUseHardwareNoiseSuppressorHandler ()
		{
			// Cached inbound hook for the noise-suppressor query.
			if (cb_useHardwareNoiseSuppressor == null)
				cb_useHardwareNoiseSuppressor = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_UseHardwareNoiseSuppressor);
			return cb_useHardwareNoiseSuppressor;
		}

		/// <summary>
		/// Forwards Java's query to the virtual C# method and returns its result.
		/// </summary>
		static bool n_UseHardwareNoiseSuppressor (IntPtr jnienv, IntPtr native__this)
		{
			global::TwilioVoice.DefaultAudioDevice __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.DefaultAudioDevice> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.UseHardwareNoiseSuppressor ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='DefaultAudioDevice']/method[@name='useHardwareNoiseSuppressor' and count(parameter)=0]"
		[global::Android.Runtime.Register ("useHardwareNoiseSuppressor", "()Z", "GetUseHardwareNoiseSuppressorHandler")]
		public virtual unsafe bool UseHardwareNoiseSuppressor ()
		{
			const string __id = "useHardwareNoiseSuppressor.()Z";

			// Reads the Java value; this setting is changed through SetUseHardwareNoiseSuppressor
			// above.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		#pragma warning restore 0169
	}
}
