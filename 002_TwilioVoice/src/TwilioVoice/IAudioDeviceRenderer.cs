/*
 * Binds a Java rendering interface for audio playout to .NET, with a format getter and init, start
 * and stop callbacks, in the same way as the capturer binding. The Java names and signatures in
 * these attributes, not the managed member names, identify the methods on the Java side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/AudioDeviceRenderer", "", "TwilioVoice.IAudioDeviceRendererInvoker")]
	public interface IAudioDeviceRenderer : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable {

		global::TwilioVoice.AudioFormat RendererFormat {
			[global::Android.Runtime.Register ("getRendererFormat", "()Lcom/twilio/voice/AudioFormat;", "GetGetRendererFormatHandler:TwilioVoice.IAudioDeviceRendererInvoker, TwilioVoice.Android")] get;
		}

		[global::Android.Runtime.Register ("onInitRenderer", "()Z", "GetOnInitRendererHandler:TwilioVoice.IAudioDeviceRendererInvoker, TwilioVoice.Android")] 
		bool OnInitRenderer ();

		/// <summary>
		/// The signature declares one AudioDeviceContext argument and a Java boolean result, which
		/// is exposed here as bool.
		/// </summary>
		[global::Android.Runtime.Register ("onStartRendering", "(Lcom/twilio/voice/AudioDeviceContext;)Z", "GetOnStartRendering_Lcom_twilio_voice_AudioDeviceContext_Handler:TwilioVoice.IAudioDeviceRendererInvoker, TwilioVoice.Android")] 
		bool OnStartRendering (global::TwilioVoice.AudioDeviceContext audioDeviceContext);

		[global::Android.Runtime.Register ("onStopRendering", "()Z", "GetOnStopRenderingHandler:TwilioVoice.IAudioDeviceRendererInvoker, TwilioVoice.Android")] 
		bool OnStopRendering ();
	}
}
