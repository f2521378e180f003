/*
 * Exposes Java SDK methods for SIP header changes, call muting, REFER, presence subscriptions,
 * registration and media playback to .NET, with marshaling in both directions. Each public virtual
 * method turns its arguments into JNI values, calls the Java method with the same registered name
 * and descriptor through the shared _members table, and releases any JNI local references it
 * created. Each Register attribute names a static Get…Handler connector. On first request, that
 * connector builds a delegate over an n_ method and caches it in a static cb_ field shared by all
 * instances. When Java calls the method, the n_ method finds the managed peer from the raw handle,
 * converts the arguments back and calls the virtual method, so a managed override takes part in
 * that call.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Valterel
{
    public partial class ValteRelSdk : global::Java.Lang.Object {

        /// <summary>
        /// Links this method to Java modifySipMessageHeader. The descriptor
        /// (JLjava/lang/String;ILjava/lang/String;Ljava/lang/String;)J reads as long, String, int,
        /// String, String, returning long. It must stay identical to the descriptor in the member
        /// key passed to InvokeVirtualInt64Method below, since both name the same Java method.
        /// </summary>
        [global::Android.Runtime.Register ("modifySipMessageHeader", "(JLjava/lang/String;ILjava/lang/String;Ljava/lang/String;)J", "GetModifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe long ModifySipMessageHeader (long sessionId, string methodName, int msgType, string headerName, string headerValue)
        {
            // Each managed string is copied into a new Java string held by a JNI local reference.
            // The finally block deletes all three whether the Java call returns or throws, so
            // repeated calls don't pile up references in the local reference table.
            IntPtr native_methodName = JNIEnv.NewString (methodName);
            IntPtr native_headerName = JNIEnv.NewString (headerName);
            IntPtr native_headerValue = JNIEnv.NewString (headerValue);
            try {
                // Arguments are packed on the stack in descriptor order: slot 0 is the long
                // session id, 1 the method name, 2 the int message type, and 3 and 4 the header
                // name and value. The buffer lives only for this call, so no heap allocation
                // happens per invocation.
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (native_methodName);
                __args [2] = new JniArgumentValue (msgType);
                __args [3] = new JniArgumentValue (native_headerName);
                __args [4] = new JniArgumentValue (native_headerValue);
                // The call dispatches virtually on the Java object. The member key is the Java
                // name joined to the descriptor with a dot, and the long result is handed back
                // unchanged.
                var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("modifySipMessageHeader.(JLjava/lang/String;ILjava/lang/String;Ljava/lang/String;)J", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_methodName);
                JNIEnv.DeleteLocalRef (native_headerName);
                JNIEnv.DeleteLocalRef (native_headerValue);
            }
        }

        /// <summary>
        /// Runs when Java calls modifySipMessageHeader on an object with a managed peer. It
        /// recovers the ValteRelSdk instance and the three strings from raw JNI handles, then calls
        /// the virtual method so a managed override can supply the long returned to Java.
        /// </summary>
        static long n_ModifySipMessageHeader_JLjava_lang_String_ILjava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_methodName, int msgType, IntPtr native_headerName, IntPtr native_headerValue)
        {
            // DoNotTransfer leaves ownership of the handle with the JNI caller, so the lookup
            // neither deletes nor keeps that reference. The null-forgiving operator assumes a
            // managed peer exists for the handle.
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Strings are copied into managed strings. The Java references stay owned by the
            // caller and are not deleted here, unlike in the managed-to-Java path above.
            var methodName = JNIEnv.GetString (native_methodName, JniHandleOwnership.DoNotTransfer);
            var headerName = JNIEnv.GetString (native_headerName, JniHandleOwnership.DoNotTransfer);
            var headerValue = JNIEnv.GetString (native_headerValue, JniHandleOwnership.DoNotTransfer);
            return __this.ModifySipMessageHeader (sessionId, methodName, msgType, headerName, headerValue);
        }

        /// <summary>
        /// Connector named in the muteSession Register attribute. It builds the callback delegate
        /// on the first request and returns the same cached instance afterwards. Holding it in a
        /// static field also keeps the delegate reachable for as long as the native callback may be
        /// used.
        /// </summary>
        static Delegate GetMuteSession_JZZZZHandler ()
        {
            if (cb_muteSession_JZZZZ == null)
                cb_muteSession_JZZZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZZZZ_I) n_MuteSession_JZZZZ);
            return cb_muteSession_JZZZZ;
        }

        /// <summary>
        /// Java-to-managed entry for muteSession. No reference arguments need conversion, so the
        /// session id and four booleans are forwarded as received, and the int result goes straight
        /// back to Java.
        /// </summary>
        static int n_MuteSession_JZZZZ (IntPtr jnienv, IntPtr native__this, long sessionId, bool muteIncomingAudio, bool muteOutgoingAudio, bool muteIncomingVideo, bool muteOutgoingVideo)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.MuteSession (sessionId, muteIncomingAudio, muteOutgoingAudio, muteIncomingVideo, muteOutgoingVideo);
        }

        [global::Android.Runtime.Register ("muteSession", "(JZZZZ)I", "GetMuteSession_JZZZZHandler")]
        public virtual unsafe int MuteSession (long sessionId, bool muteIncomingAudio, bool muteOutgoingAudio, bool muteIncomingVideo, bool muteOutgoingVideo)
        {
            // With only primitive arguments there are no local references to free, so unlike the
            // string-taking methods this one needs no try/finally.
            JniArgumentValue* __args = stackalloc JniArgumentValue [5];
            __args [0] = new JniArgumentValue (sessionId);
            __args [1] = new JniArgumentValue (muteIncomingAudio);
            __args [2] = new JniArgumentValue (muteOutgoingAudio);
            __args [3] = new JniArgumentValue (muteIncomingVideo);
            __args [4] = new JniArgumentValue (muteOutgoingVideo);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("muteSession.(JZZZZ)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Wraps outOfDialogRefer, descriptor
        /// (JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I: a long followed by three
        /// strings, returning int.
        /// </summary>
        [global::Android.Runtime.Register ("outOfDialogRefer", "(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", "GetOutOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe int OutOfDialogRefer (long replaceSessionId, string replaceMethod, string target, string referTo)
        {
            // Three Java strings are created for replaceMethod, target and referTo. Each is
            // deleted in the finally block even when the Java call throws.
            IntPtr native_replaceMethod = JNIEnv.NewString (replaceMethod);
            IntPtr native_target = JNIEnv.NewString (target);
            IntPtr native_referTo = JNIEnv.NewString (referTo);
            try {
                // Slot 0 holds the long id, then the three string handles follow in parameter
                // order. Because slots 1 to 3 are all strings, mixing up target and referTo would
                // still compile but send the wrong values.
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (replaceSessionId);
                __args [1] = new JniArgumentValue (native_replaceMethod);
                __args [2] = new JniArgumentValue (native_target);
                __args [3] = new JniArgumentValue (native_referTo);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("outOfDialogRefer.(JLjava/lang/String;Ljava/lang/String;Ljava/lang/String;)I", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_replaceMethod);
                JNIEnv.DeleteLocalRef (native_target);
                JNIEnv.DeleteLocalRef (native_referTo);
            }
        }

        /// <summary>
        /// Handles Java calls to outOfDialogRefer. The peer and all three strings are read with
        /// DoNotTransfer, so none of the incoming handles are released here.
        /// </summary>
        static int n_OutOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long replaceSessionId, IntPtr native_replaceMethod, IntPtr native_target, IntPtr native_referTo)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var replaceMethod = JNIEnv.GetString (native_replaceMethod, JniHandleOwnership.DoNotTransfer);
            var target = JNIEnv.GetString (native_target, JniHandleOwnership.DoNotTransfer);
            var referTo = JNIEnv.GetString (native_referTo, JniHandleOwnership.DoNotTransfer);
            return __this.OutOfDialogRefer (replaceSessionId, replaceMethod, target, referTo);
        }

        /// <summary>
        /// Connector for outOfDialogRefer: it creates the wrapped delegate once and returns the
        /// cached one on later requests. The cast must fit the n_ method's parameter list exactly,
        /// or the delegate cannot be built.
        /// </summary>
        static Delegate GetOutOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_outOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_outOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLLL_I) n_OutOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
            return cb_outOfDialogRefer_JLjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
        }

        /// <summary>
        /// Wraps pickupBLFCall, descriptor (Ljava/lang/String;Z)J: a string and a boolean,
        /// returning long. Unlike most methods here, it takes no session id first, so its string
        /// goes in slot 0.
        /// </summary>
        [global::Android.Runtime.Register ("pickupBLFCall", "(Ljava/lang/String;Z)J", "GetPickupBLFCall_Ljava_lang_String_ZHandler")]
        public virtual unsafe long PickupBLFCall (string replaceDialogId, bool videoCall)
        {
            // The dialog id is the only reference argument, so exactly one local reference is
            // created here and freed in the finally block.
            IntPtr native_replaceDialogId = JNIEnv.NewString (replaceDialogId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_replaceDialogId);
                __args [1] = new JniArgumentValue (videoCall);
                // InvokeVirtualInt64Method is chosen because the descriptor ends in J. The Int32
                // variant would not match the Java method's return type.
                var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("pickupBLFCall.(Ljava/lang/String;Z)J", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_replaceDialogId);
            }
        }

        /// <summary>
        /// Java-to-managed entry for pickupBLFCall. It converts the dialog id handle to a managed
        /// string, forwards it with the boolean, and returns the long result to Java.
        /// </summary>
        static long n_PickupBLFCall_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_replaceDialogId, bool videoCall)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var replaceDialogId = JNIEnv.GetString (native_replaceDialogId, JniHandleOwnership.DoNotTransfer);
            return __this.PickupBLFCall (replaceDialogId, videoCall);
        }

        /// <summary>
        /// Lazily creates the pickupBLFCall callback delegate and caches it in its own static
        /// field.
        /// </summary>
        static Delegate GetPickupBLFCall_Ljava_lang_String_ZHandler ()
        {
            if (cb_pickupBLFCall_Ljava_lang_String_Z == null)
                cb_pickupBLFCall_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLZ_J) n_PickupBLFCall_Ljava_lang_String_Z);
            return cb_pickupBLFCall_Ljava_lang_String_Z;
        }

        /// <summary>
        /// Wraps playAudioFileToRemote, (JLjava/lang/String;IZ)I: session id, file name,
        /// samples-per-second int and loop flag, returning int. This code passes the path and rate
        /// through without checking either.
        /// </summary>
        [global::Android.Runtime.Register ("playAudioFileToRemote", "(JLjava/lang/String;IZ)I", "GetPlayAudioFileToRemote_JLjava_lang_String_IZHandler")]
        public virtual unsafe int PlayAudioFileToRemote (long sessionId, string filename, int fileSamplesPerSec, bool loop)
        {
            IntPtr native_filename = JNIEnv.NewString (filename);
            try {
                // Four slots in descriptor order: long, string handle, int, boolean.
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (native_filename);
                __args [2] = new JniArgumentValue (fileSamplesPerSec);
                __args [3] = new JniArgumentValue (loop);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("playAudioFileToRemote.(JLjava/lang/String;IZ)I", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_filename);
            }
        }

        /// <summary>
        /// Recovers the peer and the file name from JNI handles and forwards the remaining
        /// primitives unchanged to the virtual method.
        /// </summary>
        static int n_PlayAudioFileToRemote_JLjava_lang_String_IZ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_filename, int fileSamplesPerSec, bool loop)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var filename = JNIEnv.GetString (native_filename, JniHandleOwnership.DoNotTransfer);
            return __this.PlayAudioFileToRemote (sessionId, filename, fileSamplesPerSec, loop);
        }

        /// <summary>
        /// Connector for playAudioFileToRemote: it builds the delegate on first use, then returns
        /// the cached one.
        /// </summary>
        static Delegate GetPlayAudioFileToRemote_JLjava_lang_String_IZHandler ()
        {
            if (cb_playAudioFileToRemote_JLjava_lang_String_IZ == null)
                cb_playAudioFileToRemote_JLjava_lang_String_IZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLIZ_I) n_PlayAudioFileToRemote_JLjava_lang_String_IZ);
            return cb_playAudioFileToRemote_JLjava_lang_String_IZ;
        }

        [global::Android.Runtime.Register ("playAudioFileToRemoteAsBackground", "(JLjava/lang/String;I)I", "GetPlayAudioFileToRemoteAsBackground_JLjava_lang_String_IHandler")]
        public virtual unsafe int PlayAudioFileToRemoteAsBackground (long sessionId, string filename, int fileSamplesPerSec)
        {
            // One local reference for the file name, freed in the finally block whatever the
            // call's outcome.
            IntPtr native_filename = JNIEnv.NewString (filename);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (native_filename);
                __args [2] = new JniArgumentValue (fileSamplesPerSec);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("playAudioFileToRemoteAsBackground.(JLjava/lang/String;I)I", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_filename);
            }
        }

        /// <summary>
        /// Java-to-managed entry for playAudioFileToRemoteAsBackground. Ownership of the incoming
        /// file name handle stays with the caller.
        /// </summary>
        static int n_PlayAudioFileToRemoteAsBackground_JLjava_lang_String_I (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_filename, int fileSamplesPerSec)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var filename = JNIEnv.GetString (native_filename, JniHandleOwnership.DoNotTransfer);
            return __this.PlayAudioFileToRemoteAsBackground (sessionId, filename, fileSamplesPerSec);
        }

        /// <summary>
        /// Caches the playAudioFileToRemoteAsBackground delegate in a static field after the first
        /// request.
        /// </summary>
        static Delegate GetPlayAudioFileToRemoteAsBackground_JLjava_lang_String_IHandler ()
        {
            if (cb_playAudioFileToRemoteAsBackground_JLjava_lang_String_I == null)
                cb_playAudioFileToRemoteAsBackground_JLjava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLI_I) n_PlayAudioFileToRemoteAsBackground_JLjava_lang_String_I);
            return cb_playAudioFileToRemoteAsBackground_JLjava_lang_String_I;
        }

        /// <summary>
        /// Wraps playVideoFileToRemote, (JLjava/lang/String;ZZ)I: session id, file path, then
        /// booleans for looping and audio playback, returning int.
        /// </summary>
        [global::Android.Runtime.Register ("playVideoFileToRemote", "(JLjava/lang/String;ZZ)I", "GetPlayVideoFileToRemote_JLjava_lang_String_ZZHandler")]
        public virtual unsafe int PlayVideoFileToRemote (long sessionId, string aviFile, bool loop, bool playAudio)
        {
            IntPtr native_aviFile = JNIEnv.NewString (aviFile);
            try {
                // loop goes in slot 2 and playAudio in slot 3. Both are booleans, so only this
                // code, not the types, keeps them in the right order.
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (native_aviFile);
                __args [2] = new JniArgumentValue (loop);
                __args [3] = new JniArgumentValue (playAudio);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("playVideoFileToRemote.(JLjava/lang/String;ZZ)I", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_aviFile);
            }
        }

        /// <summary>
        /// Handles Java calls to playVideoFileToRemote. It converts the path handle to a managed
        /// string and calls the virtual method with the other arguments as received.
        /// </summary>
        static int n_PlayVideoFileToRemote_JLjava_lang_String_ZZ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_aviFile, bool loop, bool playAudio)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var aviFile = JNIEnv.GetString (native_aviFile, JniHandleOwnership.DoNotTransfer);
            return __this.PlayVideoFileToRemote (sessionId, aviFile, loop, playAudio);
        }

        /// <summary>
        /// Connector for playVideoFileToRemote: it builds the delegate once, then reuses the cached
        /// instance.
        /// </summary>
        static Delegate GetPlayVideoFileToRemote_JLjava_lang_String_ZZHandler ()
        {
            if (cb_playVideoFileToRemote_JLjava_lang_String_ZZ == null)
                cb_playVideoFileToRemote_JLjava_lang_String_ZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLZZ_I) n_PlayVideoFileToRemote_JLjava_lang_String_ZZ);
            return cb_playVideoFileToRemote_JLjava_lang_String_ZZ;
        }

        /// <summary>
        /// presenceAcceptSubscribe, presenceRejectSubscribe and presenceTerminateSubscribe share
        /// one shape, descriptor (J)I. Each takes a single long, returns an int, and has no
        /// references to create or free.
        /// </summary>
        [global::Android.Runtime.Register ("presenceAcceptSubscribe", "(J)I", "GetPresenceAcceptSubscribe_JHandler")]
        public virtual unsafe int PresenceAcceptSubscribe (long subscribeId)
        {
            // A one-slot buffer carries the subscribe id as a JNI long.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (subscribeId);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("presenceAcceptSubscribe.(J)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Forwards the subscribe id from Java to the managed virtual method and returns its int to
        /// Java.
        /// </summary>
        static int n_PresenceAcceptSubscribe_J (IntPtr jnienv, IntPtr native__this, long subscribeId)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.PresenceAcceptSubscribe (subscribeId);
        }

        /// <summary>
        /// This connector and several below cast to the same delegate type because their n_ methods
        /// share the long-in, int-out shape. Each still keeps its own cb_ field, since each wraps a
        /// different method.
        /// </summary>
        static Delegate GetPresenceAcceptSubscribe_JHandler ()
        {
            if (cb_presenceAcceptSubscribe_J == null)
                cb_presenceAcceptSubscribe_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_PresenceAcceptSubscribe_J);
            return cb_presenceAcceptSubscribe_J;
        }

        /// <summary>
        /// Same marshaling as PresenceAcceptSubscribe, but it targets Java presenceRejectSubscribe.
        /// </summary>
        [global::Android.Runtime.Register ("presenceRejectSubscribe", "(J)I", "GetPresenceRejectSubscribe_JHandler")]
        public virtual unsafe int PresenceRejectSubscribe (long subscribeId)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (subscribeId);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("presenceRejectSubscribe.(J)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Java-to-managed entry for presenceRejectSubscribe. Only the peer handle needs resolving.
        /// </summary>
        static int n_PresenceRejectSubscribe_J (IntPtr jnienv, IntPtr native__this, long subscribeId)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.PresenceRejectSubscribe (subscribeId);
        }

        static Delegate GetPresenceRejectSubscribe_JHandler ()
        {
            if (cb_presenceRejectSubscribe_J == null)
                cb_presenceRejectSubscribe_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_PresenceRejectSubscribe_J);
            return cb_presenceRejectSubscribe_J;
        }

        /// <summary>
        /// Wraps presenceSubscribe, (Ljava/lang/String;Ljava/lang/String;)J: contact and subject
        /// strings in, a long out.
        /// </summary>
        [global::Android.Runtime.Register ("presenceSubscribe", "(Ljava/lang/String;Ljava/lang/String;)J", "GetPresenceSubscribe_Ljava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe long PresenceSubscribe (string contact, string subject)
        {
            // Two local references are created here and both are deleted in the finally block,
            // even if Java throws.
            IntPtr native_contact = JNIEnv.NewString (contact);
            IntPtr native_subject = JNIEnv.NewString (subject);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_contact);
                __args [1] = new JniArgumentValue (native_subject);
                var __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("presenceSubscribe.(Ljava/lang/String;Ljava/lang/String;)J", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_contact);
                JNIEnv.DeleteLocalRef (native_subject);
            }
        }

        /// <summary>
        /// Converts the contact and subject handles to managed strings without taking ownership,
        /// then returns the virtual method's long to Java.
        /// </summary>
        static long n_PresenceSubscribe_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contact, IntPtr native_subject)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var contact = JNIEnv.GetString (native_contact, JniHandleOwnership.DoNotTransfer);
            var subject = JNIEnv.GetString (native_subject, JniHandleOwnership.DoNotTransfer);
            return __this.PresenceSubscribe (contact, subject);
        }

        static Delegate GetPresenceSubscribe_Ljava_lang_String_Ljava_lang_String_Handler ()
        {
            if (cb_presenceSubscribe_Ljava_lang_String_Ljava_lang_String_ == null)
                cb_presenceSubscribe_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_J) n_PresenceSubscribe_Ljava_lang_String_Ljava_lang_String_);
            return cb_presenceSubscribe_Ljava_lang_String_Ljava_lang_String_;
        }

        [global::Android.Runtime.Register ("presenceTerminateSubscribe", "(J)I", "GetPresenceTerminateSubscribe_JHandler")]
        public virtual unsafe int PresenceTerminateSubscribe (long subscribeId)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (subscribeId);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("presenceTerminateSubscribe.(J)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Java-to-managed entry for presenceTerminateSubscribe. The long passes through unchanged.
        /// </summary>
        static int n_PresenceTerminateSubscribe_J (IntPtr jnienv, IntPtr native__this, long subscribeId)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.PresenceTerminateSubscribe (subscribeId);
        }

        static Delegate GetPresenceTerminateSubscribe_JHandler ()
        {
            if (cb_presenceTerminateSubscribe_J == null)
                cb_presenceTerminateSubscribe_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_PresenceTerminateSubscribe_J);
            return cb_presenceTerminateSubscribe_J;
        }

        /// <summary>
        /// Wraps receiveSIPEvent, descriptor (J)V: one long in and no result, so the void invoke
        /// variant is used and nothing is returned.
        /// </summary>
        [global::Android.Runtime.Register ("receiveSIPEvent", "(J)V", "GetReceiveSIPEvent_JHandler")]
        public virtual unsafe void ReceiveSIPEvent (long sipCommand)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (sipCommand);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("receiveSIPEvent.(J)V", this, __args);
        }

        /// <summary>
        /// Java calls to receiveSIPEvent land here. The long is forwarded, and because the method
        /// returns void, nothing flows back to Java.
        /// </summary>
        static void n_ReceiveSIPEvent_J (IntPtr jnienv, IntPtr native__this, long sipCommand)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.ReceiveSIPEvent (sipCommand);
        }

        static Delegate GetReceiveSIPEvent_JHandler ()
        {
            if (cb_receiveSIPEvent_J == null)
                cb_receiveSIPEvent_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_ReceiveSIPEvent_J);
            return cb_receiveSIPEvent_J;
        }

        /// <summary>
        /// Wraps receivedRTPPacket, (JZ[BI)V: session id, audio flag, byte array and int size, with
        /// no result. The array is copied in both directions, so bytes the Java method writes show
        /// up in the caller's array after the call. packetSize is passed as is and is not compared
        /// with the array length here.
        /// </summary>
        [global::Android.Runtime.Register ("receivedRTPPacket", "(JZ[BI)V", "GetReceivedRTPPacket_JZarrayBIHandler")]
        public virtual unsafe void ReceivedRTPPacket (long sessionId, bool isAudio, byte[] RTPPacket, int packetSize)
        {
            // NewArray copies the managed bytes into a new Java byte array held by a local
            // reference. Java works on that copy, not on the managed buffer.
            IntPtr native_RTPPacket = JNIEnv.NewArray (RTPPacket);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (isAudio);
                __args [2] = new JniArgumentValue (native_RTPPacket);
                __args [3] = new JniArgumentValue (packetSize);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("receivedRTPPacket.(JZ[BI)V", this, __args);
            } finally {
                // If the caller passed an array, the Java array's contents are copied back into it
                // before the local reference is deleted. Deleting first would leave nothing to
                // copy from.
                if (RTPPacket != null) {
                    JNIEnv.CopyArray (native_RTPPacket, RTPPacket);
                    JNIEnv.DeleteLocalRef (native_RTPPacket);
                }
                // KeepAlive keeps the managed array reachable until after the copy-back, even when
                // the method exits through an exception.
                GC.KeepAlive (RTPPacket);
            }
        }

        /// <summary>
        /// Java-to-managed entry for receivedRTPPacket. The Java array is copied into a new managed
        /// byte[], the virtual method runs on that copy, and the copy is written back so changes a
        /// managed override makes reach the Java caller's array.
        /// </summary>
        static void n_ReceivedRTPPacket_JZarrayBI (IntPtr jnienv, IntPtr native__this, long sessionId, bool isAudio, IntPtr native_RTPPacket, int packetSize)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // GetArray uses the element type to build a byte[] matching the Java array.
            // DoNotTransfer keeps the Java reference owned by the caller.
            var RTPPacket = (byte[]) JNIEnv.GetArray (native_RTPPacket, JniHandleOwnership.DoNotTransfer, typeof (byte));
            __this.ReceivedRTPPacket (sessionId, isAudio, RTPPacket, packetSize);
            // The copy-back is skipped when there was no array to read.
            if (RTPPacket != null)
                JNIEnv.CopyArray (RTPPacket, native_RTPPacket);
        }

        /// <summary>
        /// Connector for receivedRTPPacket: it creates the delegate on first request and returns
        /// the cached one afterwards.
        /// </summary>
        static Delegate GetReceivedRTPPacket_JZarrayBIHandler ()
        {
            if (cb_receivedRTPPacket_JZarrayBI == null)
                cb_receivedRTPPacket_JZarrayBI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZLI_V) n_ReceivedRTPPacket_JZarrayBI);
            return cb_receivedRTPPacket_JZarrayBI;
        }

        /// <summary>
        /// Wraps refer, (JLjava/lang/String;)I: a session id and a target string, returning int.
        /// Its single local reference is freed in the finally block.
        /// </summary>
        [global::Android.Runtime.Register ("refer", "(JLjava/lang/String;)I", "GetRefer_JLjava_lang_String_Handler")]
        public virtual unsafe int Refer (long sessionId, string referTo)
        {
            IntPtr native_referTo = JNIEnv.NewString (referTo);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (sessionId);
                __args [1] = new JniArgumentValue (native_referTo);
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("refer.(JLjava/lang/String;)I", this, __args);
                return __rm;
            } finally {
                JNIEnv.DeleteLocalRef (native_referTo);
            }
        }

        /// <summary>
        /// Handles Java calls to refer by converting the target handle and forwarding both
        /// arguments.
        /// </summary>
        static int n_Refer_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, long sessionId, IntPtr native_referTo)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var referTo = JNIEnv.GetString (native_referTo, JniHandleOwnership.DoNotTransfer);
            return __this.Refer (sessionId, referTo);
        }

        /// <summary>
        /// Connector for refer, caching its delegate in a static field.
        /// </summary>
        static Delegate GetRefer_JLjava_lang_String_Handler ()
        {
            if (cb_refer_JLjava_lang_String_ == null)
                cb_refer_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJL_I) n_Refer_JLjava_lang_String_);
            return cb_refer_JLjava_lang_String_;
        }

        /// <summary>
        /// Wraps refreshRegistration, (I)I: one int named expires in, an int out. The value reaches
        /// Java unchanged, and this code sets no range or unit on it.
        /// </summary>
        [global::Android.Runtime.Register ("refreshRegistration", "(I)I", "GetRefreshRegistration_IHandler")]
        public virtual unsafe int RefreshRegistration (int expires)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (expires);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("refreshRegistration.(I)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Java-to-managed entry for refreshRegistration. The int is forwarded as received.
        /// </summary>
        static int n_RefreshRegistration_I (IntPtr jnienv, IntPtr native__this, int expires)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.RefreshRegistration (expires);
        }

        static Delegate GetRefreshRegistration_IHandler ()
        {
            if (cb_refreshRegistration_I == null)
                cb_refreshRegistration_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_I) n_RefreshRegistration_I);
            return cb_refreshRegistration_I;
        }

        /// <summary>
        /// Wraps registerServer, (II)I: expires in slot 0, retryTimes in slot 1. Both are ints, so
        /// swapping them at a call site would compile and send the wrong values.
        /// </summary>
        [global::Android.Runtime.Register ("registerServer", "(II)I", "GetRegisterServer_IIHandler")]
        public virtual unsafe int RegisterServer (int expires, int retryTimes)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (expires);
            __args [1] = new JniArgumentValue (retryTimes);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("registerServer.(II)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Forwards both ints from Java in the same order they arrived.
        /// </summary>
        static int n_RegisterServer_II (IntPtr jnienv, IntPtr native__this, int expires, int retryTimes)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.RegisterServer (expires, retryTimes);
        }

        static Delegate GetRegisterServer_IIHandler ()
        {
            if (cb_registerServer_II == null)
                cb_registerServer_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_I) n_RegisterServer_II);
            return cb_registerServer_II;
        }

        /// <summary>
        /// Wraps rejectCall, (JI)I: the session id as a long and a code as an int, returning int.
        /// The code is forwarded without validation here.
        /// </summary>
        [global::Android.Runtime.Register ("rejectCall", "(JI)I", "GetRejectCall_JIHandler")]
        public virtual unsafe int RejectCall (long sessionId, int code)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (sessionId);
            __args [1] = new JniArgumentValue (code);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("rejectCall.(JI)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Java-to-managed entry for rejectCall. The primitives pass straight through to the
        /// virtual method.
        /// </summary>
        static int n_RejectCall_JI (IntPtr jnienv, IntPtr native__this, long sessionId, int code)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.RejectCall (sessionId, code);
        }

        static Delegate GetRejectCall_JIHandler ()
        {
            if (cb_rejectCall_JI == null)
                cb_rejectCall_JI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJI_I) n_RejectCall_JI);
            return cb_rejectCall_JI;
        }

        /// <summary>
        /// Wraps rejectRefer, (J)I, taking a refer id rather than a session id. Like the presence
        /// methods, it has no references to clean up.
        /// </summary>
        [global::Android.Runtime.Register ("rejectRefer", "(J)I", "GetRejectRefer_JHandler")]
        public virtual unsafe int RejectRefer (long referId)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (referId);
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("rejectRefer.(J)I", this, __args);
            return __rm;
        }

        /// <summary>
        /// Forwards the refer id from Java and returns the virtual method's int.
        /// </summary>
        static int n_RejectRefer_J (IntPtr jnienv, IntPtr native__this, long referId)
        {
            global::Com.Valterel.ValteRelSdk __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.RejectRefer (referId);
        }

        /// <summary>
        /// Connector for rejectRefer: it caches its delegate after the first request.
        /// </summary>
        static Delegate GetRejectRefer_JHandler ()
        {
            if (cb_rejectRefer_J == null)
                cb_rejectRefer_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_RejectRefer_J);
            return cb_rejectRefer_J;
        }

        /// <summary>
        /// Connector for removeAddedSipMessageHeader. It caches a delegate over
        /// n_RemoveAddedSipMessageHeader_J using the same long-in, int-out delegate type as the
        /// presence and rejectRefer connectors.
        /// </summary>
        static Delegate GetRemoveAddedSipMessageHeader_JHandler ()
        {
            if (cb_removeAddedSipMessageHeader_J == null)
                cb_removeAddedSipMessageHeader_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_I) n_RemoveAddedSipMessageHeader_J);
            return cb_removeAddedSipMessageHeader_J;
        }
    }
}
