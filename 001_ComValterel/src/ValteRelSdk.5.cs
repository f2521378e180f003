/*
 * Exposes a Java SDK object's setter methods to C#, and lets Java calls to those methods reach
 * managed overrides. Each public or protected virtual method puts its arguments into a stack
 * buffer, then calls the Java method through _members.InstanceMethods by name and JNI signature,
 * and returns the Java int or long result unchanged. Going the other way, each Register attribute
 * names a static Get…Handler. That handler builds the delegate for a static n_… method once and
 * caches it. When Java calls the method on an object with a managed peer, the n_… method finds
 * that peer and calls the virtual method. Java object arguments travel as handles kept alive with
 * GC.KeepAlive, and strings become JNI local references that are deleted in a finally block.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valterel
{
    public partial class ValteRelSdk : global::Java.Lang.Object
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioCodecPayloadType' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
        [Register ("setAudioCodecPayloadType", "(II)I", "GetSetAudioCodecPayloadType_IIHandler")]
        public virtual unsafe int SetAudioCodecPayloadType (int enum_audiocodec, int payloadType)
        {
            // The key is the Java method name plus its JNI signature; "(II)I" means two Java ints
            // in and one Java int out, and _members finds the Java method by this exact text, so
            // it must match the Java declaration character for character.
            const string __id = "setAudioCodecPayloadType.(II)I";
            // One stack slot per Java parameter, in declaration order; stackalloc is why the
            // method is unsafe, and the buffer is gone once the method returns, so nothing may
            // keep a pointer to it.
            var __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (enum_audiocodec);
            __args [1] = new JniArgumentValue (payloadType);
            // The returned int comes straight from the Java setAudioCodecPayloadType; no range
            // check is done on either argument here, so any validation happens on the Java side.
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }
        /// <summary>
        /// Named by the Register attribute on SetAudioCodecPayloadType; it supplies the delegate
        /// that binds the Java method to n_SetAudioCodecPayloadType_II when a managed subclass
        /// overrides it.
        /// </summary>
        static System.Delegate GetSetAudioCodecPayloadType_IIHandler ()
        {
            // Built on first request and cached in the static field, so later requests return the
            // same delegate; the cast compiles only because n_SetAudioCodecPayloadType_II takes
            // two IntPtrs and two ints and returns int, so the delegate type and the n_ method
            // must change together.
            if (cb_setAudioCodecPayloadType_II is null)
                cb_setAudioCodecPayloadType_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_SetAudioCodecPayloadType_II);
            return cb_setAudioCodecPayloadType_II;
        }

        /// <summary>
        /// Runs when Java calls setAudioCodecPayloadType on an object with a managed peer; jnienv
        /// is the JNI environment, native__this is the Java receiver, and the two ints arrive
        /// unconverted.
        /// </summary>
        static int n_SetAudioCodecPayloadType_II (IntPtr jnienv, IntPtr native__this, int enum_audiocodec, int payloadType)
        {
            // DoNotTransfer leaves ownership of the JNI reference with the caller, so this code
            // never deletes it; the ! only silences nullability analysis and adds no check.
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // A virtual call, so a C# override runs; an override that calls base goes back out to
            // Java through _members.
            var __ret = __this.SetAudioCodecPayloadType (enum_audiocodec, payloadType);
            return __ret;
        }

#pragma warning disable 0169
        /// <summary>
        /// Same lazy caching as the other handlers, but the delegate type ends in PPL_I, because
        /// the single argument is a Java object reference rather than a primitive.
        /// </summary>
        static Delegate GetSetAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_Handler ()
        {
            if (cb_setAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_ is null)
                cb_setAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_);
            return cb_setAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_;
        }

        /// <summary>
        /// native_defaultDevice is a JNI reference to a Java ValteRelEnumDefine.AudioDevice object,
        /// not an ordinal, so it must be turned into a managed object before use.
        /// </summary>
        static int n_SetAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_defaultDevice)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the Java enum reference in its managed binding type; a null Java argument
            // gives null despite the !, and SetAudioDevice accepts a nullable parameter.
            var defaultDevice = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelEnumDefine.AudioDevice> (native_defaultDevice, JniHandleOwnership.DoNotTransfer)!;
            // The int returned by the managed SetAudioDevice is handed back to Java as the result
            // of setAudioDevice.
            var __ret = __this.SetAudioDevice (defaultDevice);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioDevice' and count(parameter)=1 and parameter[1][@type='com.valterel.ValteRelEnumDefine.AudioDevice']]"
        [Register ("setAudioDevice", "(Lcom/valterel/ValteRelEnumDefine$AudioDevice;)I", "GetSetAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_Handler")]
        public virtual unsafe int SetAudioDevice (global::Com.Valterel.ValteRelEnumDefine.AudioDevice? defaultDevice)
        {
            // The $ in the signature marks AudioDevice as a nested class of ValteRelEnumDefine;
            // writing it with a dot would not match the Java method.
            const string __id = "setAudioDevice.(Lcom/valterel/ValteRelEnumDefine$AudioDevice;)I";
            try {
                var __args = stackalloc JniArgumentValue [1];
                // A null device is sent as IntPtr.Zero, which JNI reads as Java null; otherwise
                // the peer's Handle is sent, and that handle is valid only while the peer lives.
                __args [0] = new JniArgumentValue ((defaultDevice == null) ? IntPtr.Zero : ((global::Java.Lang.Object) defaultDevice).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Keeps defaultDevice reachable until the Java call has returned, so the garbage
                // collector cannot collect the peer and release the handle stored in __args
                // mid-call; it sits in finally so this also holds when the call throws.
                global::System.GC.KeepAlive (defaultDevice);
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Handler for the protected SetAudioManagerEvents; the Java method still dispatches to a
        /// managed override through it even though C# callers outside subclasses cannot call the
        /// method.
        /// </summary>
        static Delegate GetSetAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_Handler ()
        {
            if (cb_setAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_ is null)
                cb_setAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_);
            return cb_setAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_;
        }

        /// <summary>
        /// The Java method returns void, so this callback returns nothing and its delegate type
        /// ends in _V.
        /// </summary>
        static void n_SetAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audioManagerEvents)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Resolves the Java listener reference to the managed IAudioManagerEvents interface;
            // for a listener written in Java this is a managed wrapper around the same Java
            // object.
            var audioManagerEvents = global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCAudioManager.IAudioManagerEvents> (native_audioManagerEvents, JniHandleOwnership.DoNotTransfer)!;
            __this.SetAudioManagerEvents (audioManagerEvents);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioManagerEvents' and count(parameter)=1 and parameter[1][@type='org.webrtc.apprtc.AppRTCAudioManager.AudioManagerEvents']]"
        [Register ("setAudioManagerEvents", "(Lorg/webrtc/apprtc/AppRTCAudioManager$AudioManagerEvents;)V", "GetSetAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_Handler")]
        protected virtual unsafe void SetAudioManagerEvents (global::Org.Webrtc.Apprtc.AppRTCAudioManager.IAudioManagerEvents? audioManagerEvents)
        {
            // The trailing V in the signature is why InvokeVirtualVoidMethod is used below; the
            // invoke variant has to agree with the signature's return type.
            const string __id = "setAudioManagerEvents.(Lorg/webrtc/apprtc/AppRTCAudioManager$AudioManagerEvents;)V";
            try {
                var __args = stackalloc JniArgumentValue [1];
                // The interface is cast to Java.Lang.Object only to read Handle, so an
                // implementation that does not derive from Java.Lang.Object would throw
                // InvalidCastException here rather than reach Java.
                __args [0] = new JniArgumentValue ((audioManagerEvents == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioManagerEvents).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the listener's peer alive through the Java call, for the same reason as
                // the other object-taking setters.
                global::System.GC.KeepAlive (audioManagerEvents);
            }
        }

        static Delegate GetSetAudioRtcpBandwidth_JIIIHandler ()
        {
            // PPJIII_I: two pointers, then one long and three ints, returning int, which matches
            // the parameters of n_SetAudioRtcpBandwidth_JIII exactly.
            if (cb_setAudioRtcpBandwidth_JIII is null)
                cb_setAudioRtcpBandwidth_JIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJIII_I) n_SetAudioRtcpBandwidth_JIII);
            return cb_setAudioRtcpBandwidth_JIII;
        }

        /// <summary>
        /// sessionId is a long because the Java parameter is J; the three bandwidth values keep
        /// their Java order of BitsRR, BitsRS, KBitsAS.
        /// </summary>
        static int n_SetAudioRtcpBandwidth_JIII (IntPtr jnienv, IntPtr native__this, long sessionId, int BitsRR, int BitsRS, int KBitsAS)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetAudioRtcpBandwidth (sessionId, BitsRR, BitsRS, KBitsAS);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioRtcpBandwidth' and count(parameter)=4 and parameter[1][@type='long'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [Register ("setAudioRtcpBandwidth", "(JIII)I", "GetSetAudioRtcpBandwidth_JIIIHandler")]
        public virtual unsafe int SetAudioRtcpBandwidth (long sessionId, int BitsRR, int BitsRS, int KBitsAS)
        {
            // The signature "(JIII)I" puts the long first; it is read from Java's declaration and
            // has to move with any change to the parameter list.
            const string __id = "setAudioRtcpBandwidth.(JIII)I";
            var __args = stackalloc JniArgumentValue [4];
            // Slots follow the signature; for SetAudioRtcpBandwidth(7, 1200, 800, 64) the slots
            // hold 7L, 1200, 800 and 64, and swapping two int slots would still compile but feed
            // the wrong Java parameters.
            __args [0] = new JniArgumentValue (sessionId);
            __args [1] = new JniArgumentValue (BitsRR);
            __args [2] = new JniArgumentValue (BitsRS);
            __args [3] = new JniArgumentValue (KBitsAS);
            // Whatever int the Java method returns is passed through unchanged; no status code is
            // interpreted here.
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }

        static Delegate GetSetAudioSamples_IIHandler ()
        {
            // Same PPII_I delegate shape as the payload-type handler, since both Java methods take
            // two ints and return int.
            if (cb_setAudioSamples_II is null)
                cb_setAudioSamples_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_SetAudioSamples_II);
            return cb_setAudioSamples_II;
        }

        /// <summary>
        /// ptime and maxptime reach the managed SetAudioSamples unchanged; no check here requires
        /// ptime to be at most maxptime.
        /// </summary>
        static int n_SetAudioSamples_II (IntPtr jnienv, IntPtr native__this, int ptime, int maxptime)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetAudioSamples (ptime, maxptime);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setAudioSamples' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
        [Register ("setAudioSamples", "(II)I", "GetSetAudioSamples_IIHandler")]
        public virtual unsafe int SetAudioSamples (int ptime, int maxptime)
        {
            // Same "(II)I" shape as setAudioCodecPayloadType, yet a separate method id, because
            // the Java method name is part of the key.
            const string __id = "setAudioSamples.(II)I";
            var __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (ptime);
            // maxptime goes in slot 1; keep the slots in this order, since the signature cannot
            // tell the two ints apart.
            __args [1] = new JniArgumentValue (maxptime);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }

        static Delegate GetSetChannelOutputVolumeScaling_JIHandler ()
        {
            // PPJI_I: a long session id followed by an int, returning int.
            if (cb_setChannelOutputVolumeScaling_JI is null)
                cb_setChannelOutputVolumeScaling_JI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJI_I) n_SetChannelOutputVolumeScaling_JI);
            return cb_setChannelOutputVolumeScaling_JI;
        }

        /// <summary>
        /// The Java long sessionId and int scaling arrive as raw primitives, so no handle lookup is
        /// needed for them.
        /// </summary>
        static int n_SetChannelOutputVolumeScaling_JI (IntPtr jnienv, IntPtr native__this, long sessionId, int scaling)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetChannelOutputVolumeScaling (sessionId, scaling);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setChannelOutputVolumeScaling' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [Register ("setChannelOutputVolumeScaling", "(JI)I", "GetSetChannelOutputVolumeScaling_JIHandler")]
        public virtual unsafe int SetChannelOutputVolumeScaling (long sessionId, int scaling)
        {
            // The signature "(JI)I" means a long and an int in, an int out.
            const string __id = "setChannelOutputVolumeScaling.(JI)I";
            var __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (sessionId);
            // scaling is sent as given; nothing here limits its range before Java receives it.
            __args [1] = new JniArgumentValue (scaling);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }

#pragma warning disable 0169
        static Delegate GetSetConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_Handler ()
        {
            // The delegate type ends in PPL_I because the renderer travels as one object reference
            // and an int comes back.
            if (cb_setConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_ is null)
                cb_setConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_);
            return cb_setConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_;
        }

        static int n_SetConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_conferenceVideoWindow)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Resolves the Java renderer reference to the managed ValteRelVideoRenderer peer,
            // creating a wrapper if none exists; Java null comes through as null.
            var conferenceVideoWindow = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer> (native_conferenceVideoWindow, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetConferenceVideoWindow (conferenceVideoWindow);
            return __ret;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setConferenceVideoWindow' and count(parameter)=1 and parameter[1][@type='com.valterel.ValteRelVideoRenderer']]"
        [Register ("setConferenceVideoWindow", "(Lcom/valterel/ValteRelVideoRenderer;)I", "GetSetConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_Handler")]
        public virtual unsafe int SetConferenceVideoWindow (global::Com.Valterel.ValteRelVideoRenderer? conferenceVideoWindow)
        {
            const string __id = "setConferenceVideoWindow.(Lcom/valterel/ValteRelVideoRenderer;)I";
            try {
                var __args = stackalloc JniArgumentValue [1];
                // A null window becomes IntPtr.Zero, so Java receives null; what Java does with a
                // null window is decided on the Java side.
                __args [0] = new JniArgumentValue ((conferenceVideoWindow == null) ? IntPtr.Zero : ((global::Java.Lang.Object) conferenceVideoWindow).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Keeps the renderer peer reachable until setConferenceVideoWindow has returned.
                global::System.GC.KeepAlive (conferenceVideoWindow);
            }
        }

        static Delegate GetSetDefaultPublicationTime_IHandler ()
        {
            // PPI_J: one int in, one long out, matching the long return of
            // n_SetDefaultPublicationTime_I.
            if (cb_setDefaultPublicationTime_I is null)
                cb_setDefaultPublicationTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_J) n_SetDefaultPublicationTime_I);
            return cb_setDefaultPublicationTime_I;
        }

        /// <summary>
        /// Returns long because the Java method's return type is J; narrowing this to int would no
        /// longer match the delegate type used by the handler.
        /// </summary>
        static long n_SetDefaultPublicationTime_I (IntPtr jnienv, IntPtr native__this, int secs)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetDefaultPublicationTime (secs);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setDefaultPublicationTime' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setDefaultPublicationTime", "(I)J", "GetSetDefaultPublicationTime_IHandler")]
        public virtual unsafe long SetDefaultPublicationTime (int secs)
        {
            // "(I)J" is why InvokeVirtualInt64Method is used below; an Int32 variant would read
            // the wrong return kind.
            const string __id = "setDefaultPublicationTime.(I)J";
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (secs);
            // The 64-bit Java result is returned as is; secs is passed without unit conversion, so
            // Java sees the same number.
            var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
            return __rm;
        }

        static Delegate GetSetDefaultSubscriptionTime_IHandler ()
        {
            // Same PPI_J shape as the publication-time handler, paired with
            // n_SetDefaultSubscriptionTime_I.
            if (cb_setDefaultSubscriptionTime_I is null)
                cb_setDefaultSubscriptionTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_J) n_SetDefaultSubscriptionTime_I);
            return cb_setDefaultSubscriptionTime_I;
        }

        /// <summary>
        /// Forwards secs to the virtual SetDefaultSubscriptionTime and returns its long to Java.
        /// </summary>
        static long n_SetDefaultSubscriptionTime_I (IntPtr jnienv, IntPtr native__this, int secs)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetDefaultSubscriptionTime (secs);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setDefaultSubscriptionTime' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setDefaultSubscriptionTime", "(I)J", "GetSetDefaultSubscriptionTime_IHandler")]
        public virtual unsafe long SetDefaultSubscriptionTime (int secs)
        {
            const string __id = "setDefaultSubscriptionTime.(I)J";
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (secs);
            // Returns Java's long unchanged, in the same way as SetDefaultPublicationTime.
            var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
            return __rm;
        }

        static Delegate GetSetDoNotDisturb_ZHandler ()
        {
            // PPZ_V: a Java boolean in, nothing out.
            if (cb_setDoNotDisturb_Z is null)
                cb_setDoNotDisturb_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetDoNotDisturb_Z);
            return cb_setDoNotDisturb_Z;
        }

        /// <summary>
        /// forBusyOnly arrives already marshaled to a C# bool, and there is no result to return.
        /// </summary>
        static void n_SetDoNotDisturb_Z (IntPtr jnienv, IntPtr native__this, bool forBusyOnly)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetDoNotDisturb (forBusyOnly);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setDoNotDisturb' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("setDoNotDisturb", "(Z)V", "GetSetDoNotDisturb_ZHandler")]
        public virtual unsafe void SetDoNotDisturb (bool forBusyOnly)
        {
            const string __id = "setDoNotDisturb.(Z)V";
            var __args = stackalloc JniArgumentValue [1];
            // JniArgumentValue holds the bool as a JNI boolean, matching the Z in "(Z)V".
            __args [0] = new JniArgumentValue (forBusyOnly);
            // A void invoke, so any outcome of the call shows only through Java-side state or an
            // exception.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
        }

        static Delegate GetSetInstanceId_Ljava_lang_String_Handler ()
        {
            // The argument is a single L reference, the Java String, so the delegate type is
            // PPL_I.
            if (cb_setInstanceId_Ljava_lang_String_ is null)
                cb_setInstanceId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetInstanceId_Ljava_lang_String_);
            return cb_setInstanceId_Ljava_lang_String_;
        }

        static int n_SetInstanceId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_instanceId)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the Java String reference into a .NET string without taking ownership of
            // the JNI reference, so the caller still frees it.
            var instanceId = JNIEnv.GetString (native_instanceId, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.SetInstanceId (instanceId);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setInstanceId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("setInstanceId", "(Ljava/lang/String;)I", "GetSetInstanceId_Ljava_lang_String_Handler")]
        public virtual unsafe int SetInstanceId (string? instanceId)
        {
            const string __id = "setInstanceId.(Ljava/lang/String;)I";
            // Creates a JNI local reference to a new Java String holding instanceId; this
            // reference belongs to this method and must be released here.
            var native_instanceId = JNIEnv.NewString (instanceId);
            try {
                var __args = stackalloc JniArgumentValue [1];
                // The slot holds the local reference created above, not the .NET string itself.
                __args [0] = new JniArgumentValue (native_instanceId);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Deletes the local reference in finally, so it is released even when the Java
                // call throws; without this, repeated calls from a long-running native frame would
                // use up local references.
                JNIEnv.DeleteLocalRef (native_instanceId);
            }
        }

        static Delegate GetSetKeepAliveTime_IHandler ()
        {
            if (cb_setKeepAliveTime_I is null)
                cb_setKeepAliveTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_SetKeepAliveTime_I);
            return cb_setKeepAliveTime_I;
        }

        /// <summary>
        /// keepAliveTime goes to the virtual SetKeepAliveTime as is; its unit is not fixed by this
        /// code.
        /// </summary>
        static int n_SetKeepAliveTime_I (IntPtr jnienv, IntPtr native__this, int keepAliveTime)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetKeepAliveTime (keepAliveTime);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setKeepAliveTime' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setKeepAliveTime", "(I)I", "GetSetKeepAliveTime_IHandler")]
        public virtual unsafe int SetKeepAliveTime (int keepAliveTime)
        {
            const string __id = "setKeepAliveTime.(I)I";
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (keepAliveTime);
            // Returns the Java int result; no value of keepAliveTime, including zero or a negative
            // one, is rejected here.
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            return __rm;
        }

        static Delegate GetSetLicenseKey_Ljava_lang_String_Handler ()
        {
            if (cb_setLicenseKey_Ljava_lang_String_ is null)
                cb_setLicenseKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_SetLicenseKey_Ljava_lang_String_);
            return cb_setLicenseKey_Ljava_lang_String_;
        }

        /// <summary>
        /// Same string-callback pattern as setInstanceId: the receiver and key are resolved, then
        /// the virtual SetLicenseKey is called.
        /// </summary>
        static int n_SetLicenseKey_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.SetLicenseKey (key);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setLicenseKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("setLicenseKey", "(Ljava/lang/String;)I", "GetSetLicenseKey_Ljava_lang_String_Handler")]
        public virtual unsafe int SetLicenseKey (string? key)
        {
            const string __id = "setLicenseKey.(Ljava/lang/String;)I";
            // The key becomes a Java String local reference that exists only for this call.
            var native_key = JNIEnv.NewString (key);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_key);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Releases the key's local reference in finally, matching the NewString above.
                JNIEnv.DeleteLocalRef (native_key);
            }
        }

#pragma warning disable 0169
        static Delegate GetSetLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_Handler ()
        {
            // A void Java method taking one object, so the delegate type is PPL_V.
            if (cb_setLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_ is null)
                cb_setLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_);
            return cb_setLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_;
        }

        static void n_SetLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_renderer)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The Java renderer reference is resolved to its managed peer before the virtual call.
            var renderer = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer> (native_renderer, JniHandleOwnership.DoNotTransfer)!;
            __this.SetLocalVideoWindow (renderer);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setLocalVideoWindow' and count(parameter)=1 and parameter[1][@type='com.valterel.ValteRelVideoRenderer']]"
        [Register ("setLocalVideoWindow", "(Lcom/valterel/ValteRelVideoRenderer;)V", "GetSetLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_Handler")]
        public virtual unsafe void SetLocalVideoWindow (global::Com.Valterel.ValteRelVideoRenderer? renderer)
        {
            const string __id = "setLocalVideoWindow.(Lcom/valterel/ValteRelVideoRenderer;)V";
            try {
                var __args = stackalloc JniArgumentValue [1];
                // A null renderer is sent as Java null through IntPtr.Zero.
                __args [0] = new JniArgumentValue ((renderer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) renderer).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the renderer's peer alive for the duration of setLocalVideoWindow.
                global::System.GC.KeepAlive (renderer);
            }
        }

#pragma warning disable 0169
        static Delegate GetSetOnValteRelEvent_Lcom_valterel_OnValteRelEvent_Handler ()
        {
            // Registers the event-listener setter with the PPL_V shape: one reference in, void
            // out.
            if (cb_setOnValteRelEvent_Lcom_valterel_OnValteRelEvent_ is null)
                cb_setOnValteRelEvent_Lcom_valterel_OnValteRelEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOnValteRelEvent_Lcom_valterel_OnValteRelEvent_);
            return cb_setOnValteRelEvent_Lcom_valterel_OnValteRelEvent_;
        }

        static void n_SetOnValteRelEvent_Lcom_valterel_OnValteRelEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_l)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Resolves the Java listener to the managed IOnValteRelEvent interface; a listener
            // written in Java is wrapped, not re-created.
            var l = global::Java.Lang.Object.GetObject<global::Com.Valterel.IOnValteRelEvent> (native_l, JniHandleOwnership.DoNotTransfer)!;
            __this.SetOnValteRelEvent (l);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setOnValteRelEvent' and count(parameter)=1 and parameter[1][@type='com.valterel.OnValteRelEvent']]"
        [Register ("setOnValteRelEvent", "(Lcom/valterel/OnValteRelEvent;)V", "GetSetOnValteRelEvent_Lcom_valterel_OnValteRelEvent_Handler")]
        public virtual unsafe void SetOnValteRelEvent (global::Com.Valterel.IOnValteRelEvent? l)
        {
            const string __id = "setOnValteRelEvent.(Lcom/valterel/OnValteRelEvent;)V";
            try {
                var __args = stackalloc JniArgumentValue [1];
                // As with other interface parameters, l must be a Java.Lang.Object at run time, or
                // the cast throws before Java is called.
                __args [0] = new JniArgumentValue ((l == null) ? IntPtr.Zero : ((global::Java.Lang.Object) l).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                // Keeps the listener reachable until setOnValteRelEvent returns; holding it for
                // later events is up to Java and any managed references elsewhere.
                global::System.GC.KeepAlive (l);
            }
        }

        static Delegate GetSetPresenceMode_IHandler ()
        {
            // PPI_J: an int mode in, a long out.
            if (cb_setPresenceMode_I is null)
                cb_setPresenceMode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_J) n_SetPresenceMode_I);
            return cb_setPresenceMode_I;
        }

        /// <summary>
        /// The long return matches the J in "(I)J" on setPresenceMode.
        /// </summary>
        static long n_SetPresenceMode_I (IntPtr jnienv, IntPtr native__this, int mode)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetPresenceMode (mode);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setPresenceMode' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setPresenceMode", "(I)J", "GetSetPresenceMode_IHandler")]
        public virtual unsafe long SetPresenceMode (int mode)
        {
            const string __id = "setPresenceMode.(I)J";
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (mode);
            // mode is sent as a plain int; which values are accepted is decided on the Java side.
            var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
            return __rm;
        }

        static Delegate GetSetPresenceStatus_JLjava_lang_String_Handler ()
        {
            // PPJL_I: a long subscription id and a String reference in, an int out.
            if (cb_setPresenceStatus_JLjava_lang_String_ is null)
                cb_setPresenceStatus_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_I) n_SetPresenceStatus_JLjava_lang_String_);
            return cb_setPresenceStatus_JLjava_lang_String_;
        }

        static int n_SetPresenceStatus_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, long subscribeId, IntPtr native_statusText)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The status text is turned into a .NET string before the virtual SetPresenceStatus is
            // called with subscribeId first.
            var statusText = JNIEnv.GetString (native_statusText, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.SetPresenceStatus (subscribeId, statusText);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setPresenceStatus' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String']]"
        [Register ("setPresenceStatus", "(JLjava/lang/String;)I", "GetSetPresenceStatus_JLjava_lang_String_Handler")]
        public virtual unsafe int SetPresenceStatus (long subscribeId, string? statusText)
        {
            const string __id = "setPresenceStatus.(JLjava/lang/String;)I";
            // Only the string needs a local reference; subscribeId is a primitive and goes
            // straight into its slot.
            var native_statusText = JNIEnv.NewString (statusText);
            try {
                var __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (subscribeId);
                // Slot 1 holds the String reference, matching the second position in
                // "(JLjava/lang/String;)I".
                __args [1] = new JniArgumentValue (native_statusText);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Only the String local reference is deleted; the long has nothing to release.
                JNIEnv.DeleteLocalRef (native_statusText);
            }
        }

        static Delegate GetSetRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_Handler ()
        {
            // PPJL_I, the same shape as the presence-status handler, but here the reference is a
            // renderer rather than a String.
            if (cb_setRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_ is null)
                cb_setRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_I) n_SetRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_);
            return cb_setRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_;
        }

        static int n_SetRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_renderer)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The renderer reference is resolved to its managed peer; sessionId passes through as
            // a raw long.
            var renderer = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer> (native_renderer, JniHandleOwnership.DoNotTransfer)!;
            var __ret = __this.SetRemoteVideoWindow (sessionId, renderer);
            return __ret;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelSdk']/method[@name='setRemoteVideoWindow' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.valterel.ValteRelVideoRenderer']]"
        [Register ("setRemoteVideoWindow", "(JLcom/valterel/ValteRelVideoRenderer;)I", "GetSetRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_Handler")]
        public virtual unsafe int SetRemoteVideoWindow (long sessionId, global::Com.Valterel.ValteRelVideoRenderer? renderer)
        {
            const string __id = "setRemoteVideoWindow.(JLcom/valterel/ValteRelVideoRenderer;)I";
            try {
                var __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (sessionId);
                // Slot 0 carries the session id and slot 1 the renderer handle, or IntPtr.Zero for
                // null, in signature order.
                __args [1] = new JniArgumentValue ((renderer == null) ? IntPtr.Zero : ((global::Java.Lang.Object) renderer).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                return __rm;
            } finally {
                // Only the renderer needs KeepAlive; a long is a value and has no peer to keep
                // alive.
                global::System.GC.KeepAlive (renderer);
            }
        }

        static Delegate GetSetRtcpPortRange_IIIIHandler ()
        {
            // PPIIII_I: four ints in, one int out, matching n_SetRtcpPortRange_IIII.
            if (cb_setRtcpPortRange_IIII is null)
                cb_setRtcpPortRange_IIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIII_I) n_SetRtcpPortRange_IIII);
            return cb_setRtcpPortRange_IIII;
        }

        /// <summary>
        /// The four bounds arrive in the order audio minimum, audio maximum, video minimum, video
        /// maximum.
        /// </summary>
        static int n_SetRtcpPortRange_IIII (IntPtr jnienv, IntPtr native__this, int minimumRtcpAudioPort, int maximumRtcpAudioPort, int minimumRtcpVideoPort, int maximumRtcpVideoPort)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Passes the bounds on unchanged; nothing here checks that each minimum is at most its
            // maximum or that the ports fall in a valid range.
            var __ret = __this.SetRtcpPortRange (minimumRtcpAudioPort, maximumRtcpAudioPort, minimumRtcpVideoPort, maximumRtcpVideoPort);
            return __ret;
        }
    }
}
