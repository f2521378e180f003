/*
 * Binds the Java interface tvo/webrtc/AudioDecoderFactoryFactory to a managed interface, with
 * calls routed through the named invoker type.
 */
using System;
using Android.Runtime;

namespace Tvo.Webrtc
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='tvo.webrtc']/interface[@name='AudioDecoderFactoryFactory']"
    [Register("tvo/webrtc/AudioDecoderFactoryFactory", "", "Tvo.Webrtc.IAudioDecoderFactoryFactoryInvoker")]
    public partial interface IAudioDecoderFactoryFactory : IJavaObject, IDisposable
    {

        /// <summary>
        /// The JNI signature ()J means no arguments and a Java long result, which surfaces here as
        /// a C# long.
        /// </summary>
        [Register("createNativeAudioDecoderFactory", "()J", "GetCreateNativeAudioDecoderFactoryHandler:Tvo.Webrtc.IAudioDecoderFactoryFactoryInvoker, TwilioVoice.Android")]
        long CreateNativeAudioDecoderFactory();
        
    }
}
