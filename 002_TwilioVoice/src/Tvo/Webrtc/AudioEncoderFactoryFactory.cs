/*
 * Binds the Java interface tvo/webrtc/AudioEncoderFactoryFactory to a managed interface, with
 * calls routed through the named invoker type.
 */
using System;
using Android.Runtime;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='AudioEncoderFactoryFactory']"
    [Register("tvo/webrtc/AudioEncoderFactoryFactory", "", "Tvo.Webrtc.IAudioEncoderFactoryFactoryInvoker")]
    public partial interface IAudioEncoderFactoryFactory : IJavaObject, IDisposable
    {

        /// <summary>
        /// The JNI signature ()J means no arguments and a Java long result, which surfaces here as
        /// a C# long.
        /// </summary>
        [Register("createNativeAudioEncoderFactory", "()J", "GetCreateNativeAudioEncoderFactoryHandler:Tvo.Webrtc.IAudioEncoderFactoryFactoryInvoker, TwilioVoice.Android")]
        long CreateNativeAudioEncoderFactory();
        
    }
}
