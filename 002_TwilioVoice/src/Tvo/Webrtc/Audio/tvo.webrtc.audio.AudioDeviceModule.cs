using Android.Runtime;
using Java.Interop;

namespace Tvo.Webrtc.Audio {
	// Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']"
	[Register ("tvo/webrtc/audio/AudioDeviceModule", "", "Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker")]
	public partial interface IAudioDeviceModule : IJavaObject {

		/// <summary>
		/// Exposes the native module's address as a 64-bit Java long, read through
		/// getNativeAudioDeviceModulePointer with signature ()J. Only a getter is bound, so managed
		/// code can read the value but never set it. Treat the number as an opaque handle and pass
		/// it on unchanged; arithmetic on it has no meaning here.
		/// </summary>
		long NativeAudioDeviceModulePointer {
			// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='getNativeAudioDeviceModulePointer' and count(parameter)=0]"
			[Register ("getNativeAudioDeviceModulePointer", "()J", "GetGetNativeAudioDeviceModulePointerHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='release' and count(parameter)=0]"
		[Register ("release", "()V", "GetReleaseHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
		void Release ();

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='setMicrophoneMute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setMicrophoneMute", "(Z)V", "GetSetMicrophoneMute_ZHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
		void SetMicrophoneMute (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc.audio']/interface[@name='AudioDeviceModule']/method[@name='setSpeakerMute' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setSpeakerMute", "(Z)V", "GetSetSpeakerMute_ZHandler:Tvo.Webrtc.Audio.IAudioDeviceModuleInvoker, TwilioVoice.Android")]
		void SetSpeakerMute (bool p0);

	}
}
