using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='AudioDevice']"
	[Register ("com/twilio/voice/AudioDevice", "", "TwilioVoice.IAudioDeviceInvoker")]
	public partial interface IAudioDevice : global::TwilioVoice.IAudioDeviceCapturer, global::TwilioVoice.IAudioDeviceRenderer {
	}
}
