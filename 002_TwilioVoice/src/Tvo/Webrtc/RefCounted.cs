using System;
using Android.Runtime;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='RefCounted']"
    [Register("tvo/webrtc/RefCounted", "", "Tvo.Webrtc.IRefCountedInvoker")]
    public partial interface IRefCounted : IJavaObject, IDisposable
    {

        // Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='RefCounted']/method[@name='release' and count(parameter)=0]"
        [Register("release", "()V", "GetReleaseHandler:Tvo.Webrtc.IRefCountedInvoker, TwilioVoice.Android")]
        void Release ();

        // Metadata.xml XPath method reference: path="/api/package[@name='tvo.webrtc']/interface[@name='RefCounted']/method[@name='retain' and count(parameter)=0]"
        [Register("retain", "()V", "GetRetainHandler:Tvo.Webrtc.IRefCountedInvoker, TwilioVoice.Android")]
        void Retain ();

    }
}
