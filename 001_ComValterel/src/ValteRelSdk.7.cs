/*
 * Binds the Java class com/valterel/ValteRelSdk for .NET on Android. Each public virtual method
 * packs its arguments into JNI argument values and calls the Java method of the same name through
 * the shared _members table, and it returns the Java int result unchanged. Each method also has a
 * static n_ callback and a Get…Handler that builds a delegate for it once. The Register attribute
 * names that handler, so when a managed subclass overrides a method, Java calls reach the override
 * through n_. That callback finds the managed peer for the Java this and forwards the arguments.
 * Byte arrays are copied in both directions every time they cross.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valterel {
	public partial class ValteRelSdk : global::Java.Lang.Object {

		static int n_StopPlayVideoFileToRemote_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			// DoNotTransfer is used because native__this is a local reference owned by the JNI
			// caller. The lookup returns the managed peer for that Java object without taking over
			// or releasing the reference.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StopPlayVideoFileToRemote (sessionId);
		}

		[Register ("stopPlayVideoFileToRemote", "(J)I", "GetStopPlayVideoFileToRemote_JHandler")]
		public virtual unsafe int StopPlayVideoFileToRemote (long sessionId)
		{
			const string __id = "stopPlayVideoFileToRemote.(J)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (sessionId);
			// Virtual dispatch means a Java subclass override runs, not necessarily the Java body
			// of ValteRelSdk. The int comes straight from Java with no mapping.
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetStopRecord_JHandler ()
		{
			// The delegate is created on first request and cached in the static field, so later
			// native registrations reuse it. CreateDelegate wraps n_StopRecord_J so that a managed
			// exception goes to the Android runtime's unhandled-exception handling instead of
			// crossing into Java.
			if (cb_stopRecord_J == null)
				cb_stopRecord_J = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJ_I (n_StopRecord_J));
			return cb_stopRecord_J;
		}

		static int n_StopRecord_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StopRecord (sessionId);
		}

		[Register ("stopRecord", "(J)I", "GetStopRecord_JHandler")]
		public virtual unsafe int StopRecord (long sessionId)
		{
			const string __id = "stopRecord.(J)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (sessionId);
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetTerminateSubscription_JHandler ()
		{
			if (cb_terminateSubscription_J == null)
				cb_terminateSubscription_J = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJ_I (n_TerminateSubscription_J));
			return cb_terminateSubscription_J;
		}

		static int n_TerminateSubscription_J (IntPtr jnienv, IntPtr native__this, long subscribeId)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TerminateSubscription (subscribeId);
		}

		[Register ("terminateSubscription", "(J)I", "GetTerminateSubscription_JHandler")]
		public virtual unsafe int TerminateSubscription (long subscribeId)
		{
			const string __id = "terminateSubscription.(J)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (subscribeId);
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetUnHold_JHandler ()
		{
			if (cb_unHold_J == null)
				cb_unHold_J = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJ_I (n_UnHold_J));
			return cb_unHold_J;
		}

		static int n_UnHold_J (IntPtr jnienv, IntPtr native__this, long sessionId)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UnHold (sessionId);
		}

		[Register ("unHold", "(J)I", "GetUnHold_JHandler")]
		public virtual unsafe int UnHold (long sessionId)
		{
			const string __id = "unHold.(J)I";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (sessionId);
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetUnRegisterServerHandler ()
		{
			if (cb_unRegisterServer == null)
				cb_unRegisterServer = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_UnRegisterServer));
			return cb_unRegisterServer;
		}

		static int n_UnRegisterServer (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UnRegisterServer ();
		}

		[Register ("unRegisterServer", "()I", "GetUnRegisterServerHandler")]
		public virtual unsafe int UnRegisterServer ()
		{
			const string __id = "unRegisterServer.()I";
			// The Java method takes no parameters, so null is passed instead of an argument
			// buffer.
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
		}

		static Delegate GetUpdateCall_JZZHandler ()
		{
			if (cb_updateCall_JZZ == null)
				cb_updateCall_JZZ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJZZ_I (n_UpdateCall_JZZ));
			return cb_updateCall_JZZ;
		}

		static int n_UpdateCall_JZZ (IntPtr jnienv, IntPtr native__this, long sessionId, bool enableAudio, bool enableVideo)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UpdateCall (sessionId, enableAudio, enableVideo);
		}

		[Register ("updateCall", "(JZZ)I", "GetUpdateCall_JZZHandler")]
		public virtual unsafe int UpdateCall (long sessionId, bool enableAudio, bool enableVideo)
		{
			const string __id = "updateCall.(JZZ)I";
			// Three values go in the J, Z, Z order of the signature: the session id, then the
			// audio flag, then the video flag.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (sessionId);
			__args [1] = new JniArgumentValue (enableAudio);
			__args [2] = new JniArgumentValue (enableVideo);
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
		}

		static Delegate GetVideoRawCallback_JIIIarrayBIHandler ()
		{
			if (cb_videoRawCallback_JIIIarrayBI == null)
				cb_videoRawCallback_JIIIarrayBI = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJIIILI_V (n_VideoRawCallback_JIIIarrayBI));
			return cb_videoRawCallback_JIIIarrayBI;
		}

		static void n_VideoRawCallback_JIIIarrayBI (IntPtr jnienv, IntPtr native__this, long sessionId, int enum_videoCallbackMode, int width, int height, IntPtr native_data, int dataLength)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelSdk> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java byte[] into a new managed array, so the override works on a
			// copy. A null Java array gives null.
			var data = (byte[]) JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.VideoRawCallback (sessionId, enum_videoCallbackMode, width, height, data, dataLength);
			// After the override returns, this copies the managed array back into the Java array,
			// so any writes the override made to data reach the Java caller. It is skipped when no
			// array was passed.
			if (data != null)
				JNIEnv.CopyArray (data, native_data);
		}

		[Register ("videoRawCallback", "(JIII[BI)V", "GetVideoRawCallback_JIIIarrayBIHandler")]
		public virtual unsafe void VideoRawCallback (long sessionId, int enum_videoCallbackMode, int width, int height, byte[] data, int dataLength)
		{
			const string __id = "videoRawCallback.(JIII[BI)V";
			// NewArray makes a Java copy of data for the call. The copy back in finally then
			// brings any changes made on the Java side into the caller's managed array.
			IntPtr native_data = JNIEnv.NewArray (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (sessionId);
				__args [1] = new JniArgumentValue (enum_videoCallbackMode);
				__args [2] = new JniArgumentValue (width);
				__args [3] = new JniArgumentValue (height);
				__args [4] = new JniArgumentValue (native_data);
				__args [5] = new JniArgumentValue (dataLength);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (data != null) {
					JNIEnv.CopyArray (native_data, data);
					// The local reference is deleted right after the copy, so repeated calls on
					// one thread do not build up local references.
					JNIEnv.DeleteLocalRef (native_data);
				}
				// Keeps data reachable until both the Java call and the copy back have finished.
				global::System.GC.KeepAlive (data);
			}
		}

		/// <summary>
		/// Binds to the Java class com/valterel/ValteRelSdk. Every __id above, a method name
		/// followed by its JNI signature, is resolved through this object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/valterel/ValteRelSdk", typeof (ValteRelSdk));
	}
}
