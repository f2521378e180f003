/*
 * Binds a Java listener that reports the outcome of a registration to .NET, and both of its
 * callbacks receive the accessToken and fcmToken values as Java strings exposed here as managed
 * strings.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/RegistrationListener", "", "TwilioVoice.IRegistrationListenerInvoker")]
	public interface IRegistrationListener : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// The failure callback takes a RegistrationException ahead of the two strings, matching
		/// the JNI parameter order.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Lcom/twilio/voice/RegistrationException;Ljava/lang/String;Ljava/lang/String;)V", "GetOnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IRegistrationListenerInvoker, TwilioVoice.Android")] 
		void OnError (global::TwilioVoice.RegistrationException registrationException, string accessToken, string fcmToken);

		[global::Android.Runtime.Register ("onRegistered", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnRegistered_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IRegistrationListenerInvoker, TwilioVoice.Android")] 
		void OnRegistered (string accessToken, string fcmToken);
	}
}
