/*
 * Exposes the static helpers of a Java audio-device class to C#, so managed code can hand audio
 * buffers and format changes to the Java side. Each method packs its arguments into a
 * stack-allocated JNI argument array, passes a null wrapper as a null Java reference, and calls
 * the Java static method through the shared peer-member table by its name and JNI signature. The
 * finally blocks keep each wrapper alive until the call returns. No instance state is held; the
 * abstract class is only a home for these static calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace TwilioVoice {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioDevice']"
	[global::Android.Runtime.Register ("com/twilio/voice/AudioDevice", DoNotGenerateAcw = true)]
	public abstract class AudioDevice : global::Java.Lang.Object {

		/// <summary>
		/// One lookup table shared by every static call below; it resolves the Java class and
		/// caches the method IDs looked up by the name-plus-signature strings, so those strings
		/// must match the Java methods exactly.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new XAPeerMembers ("com/twilio/voice/AudioDevice", typeof (AudioDevice));

		/// <summary>
		/// Being internal, this constructor keeps code outside this assembly from deriving from the
		/// class, so the static methods are the only way to use it.
		/// </summary>
		internal AudioDevice ()
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioDevice']/method[@name='audioDeviceExecuteWorkerBlock' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.AudioDeviceContext'] and parameter[2][@type='java.lang.Runnable']]"
		[global::Android.Runtime.Register ("audioDeviceExecuteWorkerBlock", "(Lcom/twilio/voice/AudioDeviceContext;Ljava/lang/Runnable;)V", "")]
		public static unsafe void AudioDeviceExecuteWorkerBlock (global::TwilioVoice.AudioDeviceContext audioDeviceContext, global::Java.Lang.IRunnable runnable)
		{
			// The try/finally makes sure the keep-alive calls run even if the Java call throws.
			try {
				// Two slots, one per Java parameter, in the order of the signature string: context
				// first, then the runnable.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null argument becomes IntPtr.Zero, which Java receives as null; otherwise the
				// wrapper's JNI handle is passed.
				__args [0] = new JniArgumentValue ((audioDeviceContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
				__args [1] = new JniArgumentValue ((runnable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) runnable).Handle);
				// Dispatches to the Java static method; the key before the dot is the method name
				// and the rest is its JNI signature, here two object parameters and a void return.
				_members.StaticMethods.InvokeVoidMethod ("audioDeviceExecuteWorkerBlock.(Lcom/twilio/voice/AudioDeviceContext;Ljava/lang/Runnable;)V", __args);
			} finally {
				// Keeping the wrappers reachable until this point stops the garbage collector from
				// finalizing them, and releasing their handles, while Java is still using those
				// handles.
				global::System.GC.KeepAlive (audioDeviceContext);
				global::System.GC.KeepAlive (runnable);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioDevice']/method[@name='audioDeviceFormatChanged' and count(parameter)=1 and parameter[1][@type='com.twilio.voice.AudioDeviceContext']]"
		[global::Android.Runtime.Register ("audioDeviceFormatChanged", "(Lcom/twilio/voice/AudioDeviceContext;)V", "")]
		public static unsafe void AudioDeviceFormatChanged (global::TwilioVoice.AudioDeviceContext audioDeviceContext)
		{
			// Same pattern with a single argument; a null context is still forwarded to Java as
			// null.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((audioDeviceContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
				_members.StaticMethods.InvokeVoidMethod ("audioDeviceFormatChanged.(Lcom/twilio/voice/AudioDeviceContext;)V", __args);
			} finally {
				global::System.GC.KeepAlive (audioDeviceContext);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioDevice']/method[@name='audioDeviceReadRenderData' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.AudioDeviceContext'] and parameter[2][@type='java.nio.ByteBuffer']]"
		[global::Android.Runtime.Register ("audioDeviceReadRenderData", "(Lcom/twilio/voice/AudioDeviceContext;Ljava/nio/ByteBuffer;)V", "")]
		public static unsafe void AudioDeviceReadRenderData (global::TwilioVoice.AudioDeviceContext audioDeviceContext, global::Java.Nio.ByteBuffer audioSample)
		{
			// The buffer goes second, after the context, matching the order in the signature
			// string on the call below.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((audioDeviceContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
				__args [1] = new JniArgumentValue ((audioSample == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioSample).Handle);
				_members.StaticMethods.InvokeVoidMethod ("audioDeviceReadRenderData.(Lcom/twilio/voice/AudioDeviceContext;Ljava/nio/ByteBuffer;)V", __args);
			} finally {
				global::System.GC.KeepAlive (audioDeviceContext);
				global::System.GC.KeepAlive (audioSample);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioDevice']/method[@name='audioDeviceWriteCaptureData' and count(parameter)=2 and parameter[1][@type='com.twilio.voice.AudioDeviceContext'] and parameter[2][@type='java.nio.ByteBuffer']]"
		[global::Android.Runtime.Register ("audioDeviceWriteCaptureData", "(Lcom/twilio/voice/AudioDeviceContext;Ljava/nio/ByteBuffer;)V", "")]
		public static unsafe void AudioDeviceWriteCaptureData (global::TwilioVoice.AudioDeviceContext audioDeviceContext, global::Java.Nio.ByteBuffer audioSample)
		{
			// Same marshalling as the render call; only the target Java method name differs.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((audioDeviceContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioDeviceContext).Handle);
				__args [1] = new JniArgumentValue ((audioSample == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioSample).Handle);
				_members.StaticMethods.InvokeVoidMethod ("audioDeviceWriteCaptureData.(Lcom/twilio/voice/AudioDeviceContext;Ljava/nio/ByteBuffer;)V", __args);
			} finally {
				global::System.GC.KeepAlive (audioDeviceContext);
				global::System.GC.KeepAlive (audioSample);
			}
		}
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/class[@name='AudioDevice.Consts']"
	[global::Android.Runtime.Register ("com/twilio/voice/AudioDevice", DoNotGenerateAcw = true)]
	[global::System.Obsolete ("Use the 'AudioDevice' type. This type will be removed in a future release.", true)]
	public abstract class AudioDeviceConsts : global::TwilioVoice.AudioDevice {

		/// <summary>
		/// With a private constructor and an obsolete attribute set to error, this type can be
		/// neither instantiated nor used without a compile error.
		/// </summary>
		AudioDeviceConsts ()
		{
		}
	}
}
