/*
 * Bridges a Java unregistration listener to .NET delegates. The constructor creates the Java peer
 * object and stores the sender. When Java calls OnError or OnUnregistered, each wraps its
 * arguments in event args and invokes its delegate field with that sender.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
    [global::Android.Runtime.Register ("mono/com/twilio/voice/UnregistrationListenerImplementor")]
    internal sealed class IUnregistrationListenerImplementor : global::Java.Lang.Object, global::TwilioVoice.IUnregistrationListener {
        private object sender;
        /// <summary>
        /// Creation takes two JNI steps: StartCreateInstance builds the Java object from its
        /// no-argument constructor, and the base takes over the local reference.
        /// FinishCreateInstance can run only once Handle exists.
        /// </summary>
        public IUnregistrationListenerImplementor (object sender) : base (
            JNIEnv.StartCreateInstance ("mono/com/twilio/voice/UnregistrationListenerImplementor", "()V", Array.Empty<JValue> ()),
            JniHandleOwnership.TransferLocalRef)
        {
            JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
            this.sender = sender;
        }
        public void OnError(RegistrationException registrationException, string accessToken, string fcmToken)
        {
            // With no handler attached, the callback is dropped silently.
            if (OnErrorHandler != null)
                OnErrorHandler (sender, new UnregistrationErrorEventArgs (registrationException, accessToken, fcmToken));
        }

        public EventHandler<UnregistrationErrorEventArgs> OnErrorHandler;


        public void OnUnregistered(string accessToken, string fcmToken)
        {
            if (OnUnregisteredHandler != null)
                OnUnregisteredHandler (sender, new UnregisteredEventArgs (accessToken, fcmToken));
        }
        public EventHandler<UnregisteredEventArgs> OnUnregisteredHandler;
        /// <summary>
        /// True only when both handler fields are null.
        /// </summary>
        internal static bool __IsEmpty (global::TwilioVoice.IUnregistrationListenerImplementor value)
        {
            return value.OnErrorHandler == null && value.OnUnregisteredHandler == null;
        }
    }
}
