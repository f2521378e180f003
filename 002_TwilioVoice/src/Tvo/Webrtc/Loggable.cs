using System;
using Android.Runtime;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='Loggable']"
    [Register("tvo/webrtc/Loggable", "", "Tvo.Webrtc.ILoggableInvoker")]
    public partial interface ILoggable : IJavaObject, IDisposable
    {

        // Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='Loggable']/method[@name='onLogMessage' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='tvo.webrtc.Logging.Severity'] and parameter[3][@type='java.lang.String']]"
        [Register("onLogMessage", "(Ljava/lang/String;Ltvo/webrtc/Logging$Severity;Ljava/lang/String;)V", "GetOnLogMessage_Ljava_lang_String_Ltvo_webrtc_Logging_Severity_Ljava_lang_String_Handler:Tvo.Webrtc.ILoggableInvoker, TwilioVoice.Android")]
        void OnLogMessage (string? p0, Logging.Severity p1, string? p2);

    }
}
