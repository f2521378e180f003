/*
 * Binds a Java listener for incoming call invitations to a .NET interface, with one callback for a
 * new invite and one for an invite that was cancelled.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {
	[global::Android.Runtime.Register ("com/twilio/voice/MessageListener", "", "TwilioVoice.IMessageListenerInvoker")]
	public interface IMessageListener : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable {

		[global::Android.Runtime.Register ("onCallInvite", "(Lcom/twilio/voice/CallInvite;)V", "GetOnCallInvite_Lcom_twilio_voice_CallInvite_Handler:TwilioVoice.IMessageListenerInvoker, TwilioVoice.Android")] 
		void OnCallInvite (global::TwilioVoice.CallInvite callInvite);

		/// <summary>
		/// Both Java reference parameters are passed to the callback together, in the order the JNI
		/// signature lists them, and the trailing V means it returns no value.
		/// </summary>
		[global::Android.Runtime.Register ("onCancelledCallInvite", "(Lcom/twilio/voice/CancelledCallInvite;Lcom/twilio/voice/CallException;)V", "GetOnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_Handler:TwilioVoice.IMessageListenerInvoker, TwilioVoice.Android")] 
		void OnCancelledCallInvite (global::TwilioVoice.CancelledCallInvite cancelledCallInvite, global::TwilioVoice.CallException callException);
	}
}
