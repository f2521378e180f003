/*
 * Binds a Java listener for the result of unregistering to .NET, with the same onError shape as
 * the registration listener but its own invoker type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/UnregistrationListener", "", "TwilioVoice.IUnregistrationListenerInvoker")]
	public interface IUnregistrationListener : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// Takes the same RegistrationException and two strings as the registration listener's
		/// OnError.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(Lcom/twilio/voice/RegistrationException;Ljava/lang/String;Ljava/lang/String;)V", "GetOnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IUnregistrationListenerInvoker, TwilioVoice.Android")] 
		void OnError (global::TwilioVoice.RegistrationException registrationException, string accessToken, string fcmToken);

		/// <summary>
		/// The success callback receives both strings and returns no value.
		/// </summary>
		[global::Android.Runtime.Register ("onUnregistered", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnUnregistered_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IUnregistrationListenerInvoker, TwilioVoice.Android")] 
		void OnUnregistered (string accessToken, string fcmToken);
	}
}
