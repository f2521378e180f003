/*
 * Exposes the Java annotation tvo/webrtc/CalledByNative as a managed interface based on the Java
 * annotation interface.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/annotation[@name='CalledByNative']"
    [Register("tvo/webrtc/CalledByNative", "", "Tvo.Webrtc.ICalledByNativeInvoker")]
    public partial interface ICalledByNative : global::Java.Lang.Annotation.IAnnotation {
        /// <summary>
        /// Maps the annotation element value, whose JNI signature returns java.lang.String, to a
        /// nullable string.
        /// </summary>
        [Register ("value", "()Ljava/lang/String;", "GetValueHandler:Tvo.Webrtc.ICalledByNativeInvoker, TwilioVoice.Android")]
        string? Value ();

    }
}
