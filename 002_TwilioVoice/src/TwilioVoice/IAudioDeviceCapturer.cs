/*
 * Defines the managed view of a Java audio capturing interface, so .NET code can implement it or
 * call a Java object through it. Every member carries its Java name and JNI signature, which must
 * match the Java side exactly for the runtime to route calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	/// <summary>
	/// The last argument names the invoker type that wraps Java objects exposing this interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/twilio/voice/AudioDeviceCapturer", "", "TwilioVoice.IAudioDeviceCapturerInvoker")]
	public interface IAudioDeviceCapturer : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable {

		global::TwilioVoice.AudioFormat CapturerFormat {
			[global::Android.Runtime.Register ("getCapturerFormat", "()Lcom/twilio/voice/AudioFormat;", "GetGetCapturerFormatHandler:TwilioVoice.IAudioDeviceCapturerInvoker, TwilioVoice.Android")] get;
		}

		[global::Android.Runtime.Register ("onInitCapturer", "()Z", "GetOnInitCapturerHandler:TwilioVoice.IAudioDeviceCapturerInvoker, TwilioVoice.Android")] 
		bool OnInitCapturer ();

		[global::Android.Runtime.Register ("onStartCapturing", "(Lcom/twilio/voice/AudioDeviceContext;)Z", "GetOnStartCapturing_Lcom_twilio_voice_AudioDeviceContext_Handler:TwilioVoice.IAudioDeviceCapturerInvoker, TwilioVoice.Android")] 
		bool OnStartCapturing (global::TwilioVoice.AudioDeviceContext audioDeviceContext);

		[global::Android.Runtime.Register ("onStopCapturing", "()Z", "GetOnStopCapturingHandler:TwilioVoice.IAudioDeviceCapturerInvoker, TwilioVoice.Android")] 
		bool OnStopCapturing ();
	}
}
