/*
 * Exposes a Java call-invite listener interface to .NET and supplies an implementor that turns its
 * two callbacks into .NET event-handler calls. The Register attributes map each interface method
 * to its Java name and JNI signature. The implementor creates its Java peer on construction and
 * keeps a sender object. On each callback it wraps the arguments in an event-args object and
 * passes them, with that sender, to the matching handler field if one is set.
 */
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']"
    [Register("com/twilio/voice/MessageListener", "", "TwilioVoice.IMessageListenerInvoker")]
    public partial interface IMessageListener : IJavaObject, IJavaPeerable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCallInvite' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.CallInvite']]"
        [Register("onCallInvite", "(Lcom/twilio/voice/CallInvite;)V", "GetOnCallInvite_Lcom_twilio_voice_CallInvite_Handler:TwilioVoice.IMessageListenerInvoker, TwilioVoice.Android")]
        void OnCallInvite(CallInvite? callInvite);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='MessageListener']/method[@name='onCancelledCallInvite' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.CancelledCallInvite'] and parameter[2][@type='com.twilio.voice.CallException']]"
        [Register("onCancelledCallInvite", "(Lcom/twilio/voice/CancelledCallInvite;Lcom/twilio/voice/CallException;)V", "GetOnCancelledCallInvite_Lcom_twilio_voice_CancelledCallInvite_Lcom_twilio_voice_CallException_Handler:TwilioVoice.IMessageListenerInvoker, TwilioVoice.Android")]
        void OnCancelledCallInvite(CancelledCallInvite? cancelledCallInvite, CallException? callException);

    }
    /// <summary>
    /// This Java class name must match the one passed to StartCreateInstance below, because that
    /// call creates the Java side of this type.
    /// </summary>
    [global::Android.Runtime.Register ("mono/com/twilio/voice/MessageListenerImplementor")]
    internal sealed class IMessageListenerImplementor : global::Java.Lang.Object, IMessageListener {

        /// <summary>
        /// Passed as the sender of every handler call, so subscribers receive this object rather
        /// than the implementor.
        /// </summary>
        object sender;

        public IMessageListenerImplementor (object sender) : base (
            JNIEnv.StartCreateInstance ("mono/com/twilio/voice/MessageListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            // Runs the Java no-argument constructor on the handle allocated by
            // StartCreateInstance.
            JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) (this)).Handle, "()V");
            this.sender = sender;
		}

		public void OnCallInvite (global::TwilioVoice.CallInvite? callInvite)
		{
			// The field is copied to a local first, so a handler cleared between the null check
			// and the call cannot cause a NullReferenceException.
			var h = OnCallInviteHandler;
			if (h != null)
				h (sender, new CallInviteEventArgs (callInvite));
		}

		public System.EventHandler<CallInviteEventArgs>? OnCallInviteHandler;

		public void OnCancelledCallInvite (global::TwilioVoice.CancelledCallInvite? cancelledCallInvite, global::TwilioVoice.CallException? callException)
		{
			var h = OnCancelledCallInviteHandler;
			if (h != null)
				h (sender, new CancelledCallInviteEventArgs (cancelledCallInvite, callException));
		}

		public System.EventHandler<CancelledCallInviteEventArgs>? OnCancelledCallInviteHandler;

		/// <summary>
		/// True only when both handler fields are null, which means no callback would reach managed
		/// code.
		/// </summary>
		internal static bool __IsEmpty (IMessageListenerImplementor value)
		{
			return value.OnCallInviteHandler == null && value.OnCancelledCallInviteHandler == null;
		}

	}
}
