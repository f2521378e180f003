/*
 * Exposes the Java annotation tvo/webrtc/CalledByNativeUnchecked as a managed interface based on
 * the Java annotation interface, with the named invoker handling calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/annotation[@name='CalledByNativeUnchecked']"
    [Register("tvo/webrtc/CalledByNativeUnchecked", "", "Tvo.Webrtc.ICalledByNativeUncheckedInvoker")]
    public partial interface ICalledByNativeUnchecked : Java.Lang.Annotation.IAnnotation {
        /// <summary>
        /// Maps the annotation element value, whose JNI signature returns java.lang.String, to a
        /// nullable string.
        /// </summary>
        [Register ("value", "()Ljava/lang/String;", "GetValueHandler:Tvo.Webrtc.ICalledByNativeUncheckedInvoker, TwilioVoice.Android")]
        string? Value ();

    }
}
