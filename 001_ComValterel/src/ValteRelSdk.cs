/*
 * Binds the Java class com/valterel/ValteRelSdk to managed code in both directions. Each public
 * member calls its Java counterpart through the shared _members table. Before the call it turns
 * managed strings and objects into JNI arguments, and afterwards it releases any local references
 * it created. For calls from Java, each static Get…Handler getter builds a delegate around an n_…
 * stub on first use and caches it. The stub finds the managed wrapper for the Java instance,
 * converts the JNI arguments and calls the virtual managed member, so a managed subclass's
 * override runs when Java calls that method. Members call through this object's handle, so they
 * rely on the instance being bound to a Java object, which the public constructor does or the
 * protected one receives.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Java.Interop;
using Org.Webrtc.Apprtc;
using Android.Runtime;
using Android.Content;

namespace Com.Valterel
{
    [global::Android.Runtime.RegisterAttribute ("com/valterel/ValteRelSdk", DoNotGenerateAcw=true)]
    public partial class ValteRelSdk : global::Java.Lang.Object
    {
        /// <summary>
        /// Stays null until GetGetAudioDevicesHandler first runs, then holds the delegate it built,
        /// so later requests reuse the same delegate.
        /// </summary>
        static Delegate? cb_getAudioDevices;
        static Delegate? cb_isAudioCodecEmpty;
        static Delegate? cb_isVideoCodecEmpty;
        static Delegate? cb_getSelectedAudioDevice;
        static Delegate? cb_getVersion;
        static Delegate? cb_attendedRefer2_JJLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_audioPlayLoopbackTest_Z;
        static Delegate? cb_audioRawCallback_JIarrayBII;
        static Delegate? cb_call_Ljava_lang_String_ZZ;
        static Delegate? cb_clearAddedSipMessageHeaders;
        static Delegate? cb_clearAudioCodec;
        static Delegate? cb_clearModifiedSipMessageHeaders;
        static Delegate? cb_clearVideoCodec;
        static Delegate? cb_createAudioConference;
        static Delegate? cb_createVideoConference_Lcom_valterel_ValteRelVideoRenderer_IIZ;
        static Delegate? cb_destroyConference;
        static Delegate? cb_disableCallForward;
        static Delegate? cb_disableSessionTimer;
        static Delegate? cb_displayLocalVideo_Z;
        static Delegate? cb_enable3GppTags_Z;
        static Delegate? cb_enableAEC_Z;
        static Delegate? cb_enableAGC_Z;
        static Delegate? cb_enableANS_Z;
        static Delegate? cb_enableAudioQos_Z;
        static Delegate? cb_enableAudioStreamCallback_JZI;
        static Delegate? cb_enableAutoCheckMwi_Z;
        static Delegate? cb_enableCNG_Z;
        static Delegate? cb_enableCallForward_ZLjava_lang_String_;
        static Delegate? cb_enableCallbackSendingSignaling_Z;
        static Delegate? cb_enableEarlyMedia_Z;
        static Delegate? cb_enableReliableProvisional_Z;
        static Delegate? cb_enableRport_Z;
        static Delegate? cb_enableSendPcmStreamToRemote_JZI;
        static Delegate? cb_enableSendVideoStreamToRemote_JZ;
        static Delegate? cb_enableSessionTimer_I;
        static Delegate? cb_enableVAD_Z;
        static Delegate? cb_enableVideoQos_Z;
        static Delegate? cb_enableVideoStreamCallback_JI;
        static Delegate? cb_forwardCall_JLjava_lang_String_;
        static Delegate? cb_getAudioStatistics_JarrayI;
        static Delegate? cb_getSipMessageHeaderValue_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_getVideoStatistics_JarrayI;
        static Delegate? cb_hangUp_J;
        static Delegate? cb_hold_J;
        static Delegate? cb_initialize_ILjava_lang_String_IILjava_lang_String_ILjava_lang_String_IILjava_lang_String_Ljava_lang_String_ZLjava_lang_String_;
        static Delegate? cb_joinToConference_J;
        static Delegate? cb_modifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_;
        static Delegate? cb_muteSession_JZZZZ;
        static Delegate? cb_outOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_pickupBLFCall_Ljava_lang_String_Z;
        static Delegate? cb_playAudioFileToRemote_JLjava_lang_String_IZ;
        static Delegate? cb_playAudioFileToRemoteAsBackground_JLjava_lang_String_I;
        static Delegate? cb_playVideoFileToRemote_JLjava_lang_String_ZZ;
        static Delegate? cb_presenceAcceptSubscribe_J;
        static Delegate? cb_presenceRejectSubscribe_J;
        static Delegate? cb_presenceSubscribe_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_presenceTerminateSubscribe_J;
        static Delegate? cb_receiveSIPEvent_J;
        static Delegate? cb_receivedRTPPacket_JZarrayBI;
        static Delegate? cb_refer_JLjava_lang_String_;
        static Delegate? cb_refreshRegistration_I;
        static Delegate? cb_registerServer_II;
        static Delegate? cb_rejectCall_JI;
        static Delegate? cb_rejectRefer_J;
        static Delegate? cb_removeAddedSipMessageHeader_J;
        static Delegate? cb_removeFromConference_J;
        static Delegate? cb_removeModifiedSipMessageHeader_J;
        static Delegate? cb_removeUser;
        static Delegate? cb_sendDtmf_JIIIZ;
        static Delegate? cb_sendInfo_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_sendMessage_JLjava_lang_String_Ljava_lang_String_arrayBI;
        static Delegate? cb_sendOptions_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_sendOutOfDialogMessage_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZarrayBI;
        static Delegate? cb_sendPcmStreamToRemote_JarrayBI;
        static Delegate? cb_sendSubscription_Ljava_lang_String_Ljava_lang_String_;
        static Delegate? cb_sendVideo_JZ;
        static Delegate? cb_sendVideoStreamToRemote_JarrayBIII;
        static Delegate? cb_sendingRTPPacket_JZarrayBI;
        static Delegate? cb_setAudioBitrate_JII;
        static Delegate? cb_setAudioCodecParameter_ILjava_lang_String_;
        static Delegate? cb_setAudioCodecPayloadType_II;
        static Delegate? cb_setAudioDevice_Lcom_valterel_ValteRelEnumDefine_AudioDevice_;
        static Delegate? cb_setAudioManagerEvents_Lorg_webrtc_apprtc_AppRTCAudioManager_AudioManagerEvents_;
        static Delegate? cb_setAudioRtcpBandwidth_JIII;
        static Delegate? cb_setAudioSamples_II;
        static Delegate? cb_setChannelOutputVolumeScaling_JI;
        static Delegate? cb_setConferenceVideoWindow_Lcom_valterel_ValteRelVideoRenderer_;
        static Delegate? cb_setDefaultPublicationTime_I;
        static Delegate? cb_setDefaultSubscriptionTime_I;
        static Delegate? cb_setDoNotDisturb_Z;
        static Delegate? cb_setInstanceId_Ljava_lang_String_;
        static Delegate? cb_setKeepAliveTime_I;
        static Delegate? cb_setLicenseKey_Ljava_lang_String_;
        static Delegate? cb_setLocalVideoWindow_Lcom_valterel_ValteRelVideoRenderer_;
        static Delegate? cb_setOnValteRelEvent_Lcom_valterel_OnValteRelEvent_;
        static Delegate? cb_setPresenceMode_I;
        static Delegate? cb_setPresenceStatus_JLjava_lang_String_;
        static Delegate? cb_setRemoteVideoWindow_JLcom_valterel_ValteRelVideoRenderer_;
        static Delegate? cb_setRtcpPortRange_IIII;
        static Delegate? cb_setRtpCallback_Z;
        static Delegate? cb_setRtpKeepAlive_ZII;
        static Delegate? cb_setRtpPortRange_IIII;
        static Delegate? cb_setSrtpPolicy_I;
        static Delegate? cb_setUser_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ILjava_lang_String_ILjava_lang_String_I;
        static Delegate? cb_setVideoBitrate_JI;
        static Delegate? cb_setVideoCodecParameter_ILjava_lang_String_;
        static Delegate? cb_setVideoCodecPayloadType_II;
        static Delegate? cb_setVideoDeviceId_I;
        static Delegate? cb_setVideoFrameRate_JI;
        static Delegate? cb_setVideoMTU_I;
        static Delegate? cb_setVideoNackStatus_Z;
        static Delegate? cb_setVideoResolution_II;
        static Delegate? cb_setVideoRtcpBandwidth_JIII;
        static Delegate? cb_startRecord_JLjava_lang_String_Ljava_lang_String_ZIIII;
        static Delegate? cb_stopPlayAudioFileToRemote_J;
        static Delegate? cb_stopPlayAudioFileToRemoteAsBackground_J;
        static Delegate? cb_stopPlayVideoFileToRemote_J;
        static Delegate? cb_stopRecord_J;
        static Delegate? cb_terminateSubscription_J;
        static Delegate? cb_unHold_J;
        static Delegate? cb_unRegisterServer;
        static Delegate? cb_updateCall_JZZ;
        static Delegate? cb_videoRawCallback_JIIIarrayBI;

        /// <summary>
        /// JNI class reference for com/valterel/ValteRelSdk, read from the shared member table.
        /// </summary>
        internal static IntPtr class_ref {
            // Returns the same handle as ThresholdClass below, taken from the peer type held in
            // _members.
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }
        
        /// <summary>
        /// Every Invoke call in this class goes through this table, keyed by strings of the form
        /// name.signature, such as "answerCall.(JZ)I" for the Java method answerCall taking a long
        /// and a boolean and returning an int.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType report the Java class and managed type this binding
        /// declares, so the runtime can compare them with an instance's actual type.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when a managed wrapper is made for an existing Java object; transfer says whether
        /// this wrapper takes over the given JNI reference or leaves it with the caller.
        /// </summary>
        protected ValteRelSdk (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Maps to the Java no-argument constructor, signature ()V; the empty third argument names
        /// no handler getter, unlike the methods below.
        /// </summary>
        [Register (".ctor", "()V", "")]
        public unsafe ValteRelSdk () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle here means a Java object is already bound to this instance, so the
            // constructor stops instead of making a second Java object.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero) {
                return;
            }
            // Passing the runtime type rather than ValteRelSdk lets a managed subclass be created
            // as its own Java wrapper class. Java calls to its overrides then come back to managed
            // code.
            JniObjectReference result = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
            // The wrapper takes ownership of the local reference from StartCreateInstance, and the
            // handle is set before FinishCreateInstance receives this wrapper.
            SetHandle (result.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        /// <summary>
        /// Builds the delegate on first request and caches it in cb_getAudioDevices. The cast to
        /// the marshal delegate type fixes the native shape that n_GetAudioDevices is exposed with.
        /// </summary>
        static Delegate? GetGetAudioDevicesHandler()
        {
            if (cb_getAudioDevices == null)
                cb_getAudioDevices = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetAudioDevices);
            return cb_getAudioDevices;
        }

        /// <summary>
        /// Runs when Java calls getAudioDevices on an object with a managed peer. It finds that
        /// peer without taking ownership of native__this, reads its AudioDevices and returns the
        /// collection as a new local java.util.Set reference for Java to receive.
        /// </summary>
        static IntPtr n_GetAudioDevices(IntPtr jnienv, IntPtr native__this)
        {
            return JavaSet<ValteRelEnumDefine.AudioDevice>.ToLocalJniHandle(GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).AudioDevices);
        }

        public virtual unsafe System.Collections.Generic.ICollection<ValteRelEnumDefine.AudioDevice>? AudioDevices
        {
            // The third Register argument names GetGetAudioDevicesHandler, the static getter the
            // runtime calls to get the delegate that routes Java calls of getAudioDevices to
            // n_GetAudioDevices.
            [Register("getAudioDevices", "()Ljava/util/Set;", "GetGetAudioDevicesHandler")]
            get
            {
                // Wraps the returned java.util.Set; TransferLocalRef gives the wrapper ownership
                // of the local reference produced by the call.
                return JavaSet<ValteRelEnumDefine.AudioDevice>.FromJniHandle(_members.InstanceMethods.InvokeVirtualObjectMethod("getAudioDevices.()Ljava/util/Set;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate? GetIsAudioCodecEmptyHandler()
        {
            if (cb_isAudioCodecEmpty == null)
                cb_isAudioCodecEmpty = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsAudioCodecEmpty);
            return cb_isAudioCodecEmpty;
        }

        /// <summary>
        /// Returns the managed property's bool straight to Java as the Z result of
        /// isAudioCodecEmpty.
        /// </summary>
        static bool n_IsAudioCodecEmpty(IntPtr jnienv, IntPtr native__this)
        {
            return GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsAudioCodecEmpty;
        }

        public virtual unsafe bool IsAudioCodecEmpty
        {
            [Register("isAudioCodecEmpty", "()Z", "GetIsAudioCodecEmptyHandler")]
            get
            {
                // The Java method takes no arguments, so the argument pointer is null.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod("isAudioCodecEmpty.()Z", this, null);
            }
        }

        static Delegate? GetIsVideoCodecEmptyHandler()
        {
            if (cb_isVideoCodecEmpty == null)
                cb_isVideoCodecEmpty = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_IsVideoCodecEmpty);
            return cb_isVideoCodecEmpty;
        }

        /// <summary>
        /// Mirrors n_IsAudioCodecEmpty, reading IsVideoCodecEmpty from the managed peer instead.
        /// </summary>
        static bool n_IsVideoCodecEmpty(IntPtr jnienv, IntPtr native__this)
        {
            return GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsVideoCodecEmpty;
        }

        public virtual unsafe bool IsVideoCodecEmpty
        {
            [Android.Runtime.Register("isVideoCodecEmpty", "()Z", "GetIsVideoCodecEmptyHandler")]
            get
            {
                // Dispatches virtually, so if the Java object is of a subclass that overrides
                // isVideoCodecEmpty, that override answers.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod("isVideoCodecEmpty.()Z", this, null);
            }
        }

        static Delegate? GetGetSelectedAudioDeviceHandler()
        {
            if (cb_getSelectedAudioDevice == null)
                cb_getSelectedAudioDevice = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSelectedAudioDevice);
            return cb_getSelectedAudioDevice;
        }

        /// <summary>
        /// Used for Java calls of getSelectedAudioDevice that must reach a managed override.
        /// </summary>
        static IntPtr n_GetSelectedAudioDevice(IntPtr jnienv, IntPtr native__this)
        {
            // JNIEnv.ToLocalJniHandle makes a new local reference to the enum value's Java object,
            // and that reference is what Java receives as the return value.
            return JNIEnv.ToLocalJniHandle(GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).SelectedAudioDevice);
        }

        public virtual unsafe ValteRelEnumDefine.AudioDevice SelectedAudioDevice
        {
            [Android.Runtime.Register("getSelectedAudioDevice", "()Lcom/valterel/ValteRelEnumDefine$AudioDevice;", "GetGetSelectedAudioDeviceHandler")]
            get
            {
                // In the signature, $ marks ValteRelEnumDefine$AudioDevice as a nested Java class.
                // GetObject wraps the returned reference and takes over the local reference from
                // the call.
                return GetObject<ValteRelEnumDefine.AudioDevice>(_members.InstanceMethods.InvokeVirtualObjectMethod("getSelectedAudioDevice.()Lcom/valterel/ValteRelEnumDefine$AudioDevice;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate? GetGetVersionHandler()
        {
            if (cb_getVersion == null)
                cb_getVersion = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetVersion);
            return cb_getVersion;
        }

        static IntPtr n_GetVersion(IntPtr jnienv, IntPtr native__this)
        {
            // NewString turns the managed Version into a new local Java string reference, which
            // becomes the return value of getVersion on the Java side.
            return JNIEnv.NewString(GetObject<ValteRelSdk>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).Version);
        }

        public virtual unsafe string Version
        {
            [Android.Runtime.Register("getVersion", "()Ljava/lang/String;", "GetGetVersionHandler")]
            get
            {
                // GetString copies the Java string into a managed string; with TransferLocalRef it
                // also releases the local reference the call returned.
                return JNIEnv.GetString(_members.InstanceMethods.InvokeVirtualObjectMethod("getVersion.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        
        static Delegate? cb_CreateCallManager_Landroid_content_Context_;
        /// <summary>
        /// Lazily built and cached like the earlier getters, around
        /// n_CreateCallManager_Landroid_content_Context_, whose parameters add the context
        /// reference after the instance.
        /// </summary>
        static Delegate GetCreateCallManager_Landroid_content_Context_Handler ()
        {
            if (cb_CreateCallManager_Landroid_content_Context_ is null)
                cb_CreateCallManager_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V)n_CreateCallManager_Landroid_content_Context_);
            return cb_CreateCallManager_Landroid_content_Context_;
        }

        static void n_CreateCallManager_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The context is wrapped without taking its reference, which stays with the Java
            // caller.
            var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
            __this.CreateCallManager (context);
        }

        /// <summary>
        /// The Java name CreateCallManager starts with a capital letter. The Register name and the
        /// key passed to InvokeVirtualVoidMethod must both match it exactly, because JNI method
        /// lookup is case-sensitive.
        /// </summary>
        [Register ("CreateCallManager", "(Landroid/content/Context;)V", "GetCreateCallManager_Landroid_content_Context_Handler")]
        public virtual unsafe void CreateCallManager (global::Android.Content.Context? context)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null context becomes IntPtr.Zero, which Java receives as null.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("CreateCallManager.(Landroid/content/Context;)V", this, __args);
            } finally {
                // Keeps the context wrapper reachable until the Java call returns, so the handle
                // copied into __args is not released by the collector during the call.
                global::System.GC.KeepAlive (context);
            }
        }
        
        static Delegate? cb_DeleteCallManager;
        static Delegate GetDeleteCallManagerHandler ()
        {
            if (cb_DeleteCallManager is null)
                cb_DeleteCallManager = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V)n_DeleteCallManager);
            return cb_DeleteCallManager;
        }

        static void n_DeleteCallManager (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Forwards Java's DeleteCallManager to the managed virtual method; there are no
            // arguments to convert and nothing to return.
            __this.DeleteCallManager ();
        }

        [Register ("DeleteCallManager", "()V", "GetDeleteCallManagerHandler")]
        public virtual unsafe void DeleteCallManager ()
        {
            // Dispatches virtually, so a Java subclass's override of DeleteCallManager runs
            // instead of the base method.
            _members.InstanceMethods.InvokeVirtualVoidMethod ("DeleteCallManager.()V", this, null);
        }
        
        static Delegate? cb_acceptRefer_JLjava_lang_String_;
        static Delegate GetAcceptRefer_JLjava_lang_String_Handler ()
        {
            if (cb_acceptRefer_JLjava_lang_String_ is null)
                cb_acceptRefer_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_J)n_AcceptRefer_JLjava_lang_String_);
            return cb_acceptRefer_JLjava_lang_String_;
        }

        /// <summary>
        /// referId passes through unchanged as a long. The string is copied out of its JNI
        /// reference, which is left with the caller, and the managed AcceptRefer's long result goes
        /// back to Java.
        /// </summary>
        static long n_AcceptRefer_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, long referId, IntPtr native_referSignaling)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var referSignaling = JNIEnv.GetString (native_referSignaling, JniHandleOwnership.DoNotTransfer);
            long __ret = __this.AcceptRefer (referId, referSignaling);
            return __ret;
        }

        /// <summary>
        /// The signature (JLjava/lang/String;)J reads as a long, then a String, returning a long,
        /// which matches referId, referSignaling and the result in that order.
        /// </summary>
        [Register ("acceptRefer", "(JLjava/lang/String;)J", "GetAcceptRefer_JLjava_lang_String_Handler")]
        public virtual unsafe long AcceptRefer (long referId, string? referSignaling)
        {
            // Created before the try block so the finally can delete it in every case once the
            // call has started.
            IntPtr native_referSignaling = JNIEnv.NewString (referSignaling);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (referId);
                __args [1] = new JniArgumentValue (native_referSignaling);
                var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("acceptRefer.(JLjava/lang/String;)J", this, __args);
                return __rm;
            } finally {
                // Frees the local string reference whether the Java call returns or throws.
                // Without this, each call would hold a local reference until the surrounding JNI
                // frame ends.
                JNIEnv.DeleteLocalRef (native_referSignaling);
            }
        }
        
        static Delegate? cb_addAudioCodec_I;
#pragma warning disable 0169
        static Delegate GetAddAudioCodec_IHandler ()
        {
            if (cb_addAudioCodec_I is null)
                cb_addAudioCodec_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I)n_AddAudioCodec_I);
            return cb_addAudioCodec_I;
        }

        /// <summary>
        /// enum_audiocodec crosses as a plain int, and the managed method's int result goes back
        /// unchanged; no conversion to an enum type happens here.
        /// </summary>
        static int n_AddAudioCodec_I (IntPtr jnienv, IntPtr native__this, int enum_audiocodec)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.AddAudioCodec (enum_audiocodec);
            return __ret;
        }

        [Register ("addAudioCodec", "(I)I", "GetAddAudioCodec_IHandler")]
        public virtual unsafe int AddAudioCodec (int enum_audiocodec)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (enum_audiocodec);
            // Returns Java's int result as it is; no value is checked or translated on this side.
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("addAudioCodec.(I)I", this, __args);
            return __rm;
        }
#pragma warning restore 0169
        
        static Delegate? cb_addSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_;
        static Delegate GetAddSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_addSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_ is null)
                cb_addSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLILL_J)n_AddSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_);
            return cb_addSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Five JNI arguments arrive in signature order. The three strings are copied into managed
        /// form before the managed AddSipMessageHeader runs.
        /// </summary>
        static long n_AddSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_methodName, int msgType, IntPtr native_headerName, IntPtr native_headerValue)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var methodName = JNIEnv.GetString (native_methodName, JniHandleOwnership.DoNotTransfer);
            var headerName = JNIEnv.GetString (native_headerName, JniHandleOwnership.DoNotTransfer);
            var headerValue = JNIEnv.GetString (native_headerValue, JniHandleOwnership.DoNotTransfer);
            long __ret = __this.AddSipMessageHeader (sessionId, methodName, msgType, headerName, headerValue);
            return __ret;
        }

        [Register ("addSipMessageHeader", "(JLjava/lang/String;ILjava/lang/String;Ljava/lang/String;)J", "GetAddSipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe long AddSipMessageHeader (long sessionId, string? methodName, int msgType, string? headerName, string? headerValue)
        {
            IntPtr native_methodName = JNIEnv.NewString (methodName);
            IntPtr native_headerName = JNIEnv.NewString (headerName);
            IntPtr native_headerValue = JNIEnv.NewString (headerValue);
            try {
                // Slot order must follow the signature J, String, I, String, String. Putting
                // msgType in a string slot would pass an int where Java expects an object
                // reference.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (native_methodName);
                __args [2] = new JniArgumentValue (msgType);
                __args [3] = new JniArgumentValue (native_headerName);
                __args [4] = new JniArgumentValue (native_headerValue);
                var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("addSipMessageHeader.(JLjava/lang/String;ILjava/lang/String;Ljava/lang/String;)J", this, __args);
                return __rm;
            } finally {
                // All three local string references are deleted after the call, whether it
                // returned or threw.
                JNIEnv.DeleteLocalRef (native_methodName);
                JNIEnv.DeleteLocalRef (native_headerName);
                JNIEnv.DeleteLocalRef (native_headerValue);
            }
        }
        
        static Delegate? cb_addSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        static Delegate GetAddSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_addSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ is null)
                cb_addSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_I)n_AddSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_addSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        static int n_AddSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_methodName, IntPtr native_mimeType, IntPtr native_subMimeType)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Each of the three strings is copied out of its JNI reference, leaving the reference
            // with the Java caller.
            var methodName = JNIEnv.GetString (native_methodName, JniHandleOwnership.DoNotTransfer);
            var mimeType = JNIEnv.GetString (native_mimeType, JniHandleOwnership.DoNotTransfer);
            var subMimeType = JNIEnv.GetString (native_subMimeType, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.AddSupportedMimeType (methodName, mimeType, subMimeType);
            return __ret;
        }

        [Register ("addSupportedMimeType", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetAddSupportedMimeType_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int AddSupportedMimeType (string? methodName, string? mimeType, string? subMimeType)
        {
            IntPtr native_methodName = JNIEnv.NewString (methodName);
            IntPtr native_mimeType = JNIEnv.NewString (mimeType);
            IntPtr native_subMimeType = JNIEnv.NewString (subMimeType);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_methodName);
                __args [1] = new JniArgumentValue (native_mimeType);
                __args [2] = new JniArgumentValue (native_subMimeType);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("addSupportedMimeType.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
                return __rm;
            } finally {
                // Releases the three strings created above; the int result has already been taken
                // into __rm.
                JNIEnv.DeleteLocalRef (native_methodName);
                JNIEnv.DeleteLocalRef (native_mimeType);
                JNIEnv.DeleteLocalRef (native_subMimeType);
            }
        }
        
        static Delegate? cb_addVideoCodec_I;
#pragma warning disable 0169
        static Delegate GetAddVideoCodec_IHandler ()
        {
            if (cb_addVideoCodec_I is null)
                cb_addVideoCodec_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I)n_AddVideoCodec_I);
            return cb_addVideoCodec_I;
        }

        /// <summary>
        /// Handles Java calls of addVideoCodec the same way n_AddAudioCodec_I does: the int code
        /// in, the managed int result out.
        /// </summary>
        static int n_AddVideoCodec_I (IntPtr jnienv, IntPtr native__this, int enum_videocodec)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.AddVideoCodec (enum_videocodec);
            return __ret;
        }

        [Register ("addVideoCodec", "(I)I", "GetAddVideoCodec_IHandler")]
        public virtual unsafe int AddVideoCodec (int enum_videocodec)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (enum_videocodec);
            // Signature (I)I: one int argument, one int result, returned unchanged.
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("addVideoCodec.(I)I", this, __args);
            return __rm;
        }
#pragma warning restore 0169
        
        static Delegate? cb_answerCall_JZ;
        static Delegate GetAnswerCall_JZHandler ()
        {
            if (cb_answerCall_JZ is null)
                cb_answerCall_JZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZ_I)n_AnswerCall_JZ);
            return cb_answerCall_JZ;
        }

        /// <summary>
        /// videoCall arrives as a JNI boolean. It is passed with sessionId to the managed
        /// AnswerCall, and the int result goes back to Java.
        /// </summary>
        static int n_AnswerCall_JZ (IntPtr jnienv, IntPtr native__this, long sessionId, bool videoCall)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.AnswerCall (sessionId, videoCall);
            return __ret;
        }

        /// <summary>
        /// Signature (JZ)I: long sessionId, boolean videoCall, int result.
        /// </summary>
        [Register ("answerCall", "(JZ)I", "GetAnswerCall_JZHandler")]
        public virtual unsafe int AnswerCall (long sessionId, bool videoCall)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (sessionId);
            // The bool overload of JniArgumentValue fills the boolean slot that the Z in the
            // signature expects.
            __args [1] = new JniArgumentValue (videoCall);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("answerCall.(JZ)I", this, __args);
            return __rm;
        }
        
        static Delegate? cb_attendedRefer_JJLjava_lang_String_;
        static Delegate GetAttendedRefer_JJLjava_lang_String_Handler ()
        {
            // Built on first request and cached, like the other handler getters, around
            // n_AttendedRefer_JJLjava_lang_String_.
            if (cb_attendedRefer_JJLjava_lang_String_ is null)
                cb_attendedRefer_JJLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJJL_I)n_AttendedRefer_JJLjava_lang_String_);
            return cb_attendedRefer_JJLjava_lang_String_;
        }

        /// <summary>
        /// sessionId and replaceSessionId arrive as two longs in that order, followed by the
        /// referTo string reference.
        /// </summary>
        static int n_AttendedRefer_JJLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, long replaceSessionId, IntPtr native_referTo)
        {
            var __this = global::Java.Lang.Object.GetObject<ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // referTo is copied into a managed string. It is then passed with both session ids, in
            // signature order, to the managed AttendedRefer, whose int result goes back to Java.
            var referTo = JNIEnv.GetString (native_referTo, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.AttendedRefer (sessionId, replaceSessionId, referTo);
            return __ret;
        }
    }
}
