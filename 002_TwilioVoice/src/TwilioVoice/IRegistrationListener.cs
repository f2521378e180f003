/*
 * Exposes a Java listener for registration outcomes to .NET and supplies an implementor that
 * raises .NET event handlers from it. The success callback and the error callback both carry an
 * access token and an FCM token, and the error callback adds a RegistrationException. The
 * implementor's constructor creates and initialises its Java peer, then stores the sender that
 * every handler call receives. Each callback calls its own handler field and does nothing when
 * that field is null.
 */
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']"
    [Register("com/twilio/voice/RegistrationListener", "", "TwilioVoice.IRegistrationListenerInvoker")]
    public partial interface IRegistrationListener : IJavaObject, IJavaPeerable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']/method[@name='onError' and count(parameter)=3 and parameter[1][@type='com.twilio.voice.RegistrationException'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
        [Register("onError", "(Lcom/twilio/voice/RegistrationException;Ljava/lang/String;Ljava/lang/String;)V", "GetOnError_Lcom_twilio_voice_RegistrationException_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IRegistrationListenerInvoker, TwilioVoice.Android")]
        void OnError(RegistrationException? registrationException, string? accessToken, string? fcmToken);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='RegistrationListener']/method[@name='onRegistered' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
        [Register("onRegistered", "(Ljava/lang/String;Ljava/lang/String;)V", "GetOnRegistered_Ljava_lang_String_Ljava_lang_String_Handler:TwilioVoice.IRegistrationListenerInvoker, TwilioVoice.Android")]
        void OnRegistered(string? accessToken, string? fcmToken);

    }
    [global::Android.Runtime.Register ("mono/com/twilio/voice/RegistrationListenerImplementor")]
    internal sealed class IRegistrationListenerImplementor : global::Java.Lang.Object, IRegistrationListener {

        object sender;

        /// <summary>
        /// TransferLocalRef gives ownership of the JNI local reference returned by
        /// StartCreateInstance to the base Java.Lang.Object.
        /// </summary>
        public IRegistrationListenerImplementor (object sender) : base (
            JNIEnv.StartCreateInstance ("mono/com/twilio/voice/RegistrationListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) (this)).Handle, "()V");
            this.sender = sender;
		}

		public void OnError (global::TwilioVoice.RegistrationException? registrationException, string? accessToken, string? fcmToken)
		{
			// The local copy keeps a concurrent clearing of the field from turning the invocation
			// into a null dereference.
			var h = OnErrorHandler;
			if (h != null)
				h (sender, new ErrorEventArgs (registrationException, accessToken, fcmToken));
		}

		public System.EventHandler<ErrorEventArgs>? OnErrorHandler;

		public void OnRegistered (string? accessToken, string? fcmToken)
		{
			// Uses the same snapshot-then-check pattern as OnError.
			var h = OnRegisteredHandler;
			if (h != null)
				h (sender, new RegisteredEventArgs (accessToken, fcmToken));
		}

		public System.EventHandler<RegisteredEventArgs>? OnRegisteredHandler;

		internal static bool __IsEmpty (IRegistrationListenerImplementor value)
		{
			// Both handler fields must be null for this to return true. If either one is set, the
			// implementor still forwards callbacks.
			return value.OnErrorHandler == null && value.OnRegisteredHandler == null;
		}

	}
}
