/*
 * Binds a Java Bluetooth audio helper class to .NET, so managed code can call it and managed
 * subclasses can override its virtual methods. Each bound Java method comes as a group of four
 * parts: a cached static delegate, a lazy Get…Handler factory named in the Register attribute, an
 * n_ callback that Java enters when the method is overridden in managed code, and the managed
 * method itself. The managed method marshals its arguments and calls Java through the shared
 * _members table. Calls go from managed code to Java through InvokeVirtual…Method. Calls from Java
 * come back through the n_ callbacks, which unwrap JNI handles into wrapper objects. The nested
 * State type wraps the Java enum that GetState returns, and reads each constant from a Java static
 * field when it is asked for.
 */
using System;
using Android.Runtime;
using Java.Interop;

#nullable restore

namespace Org.Webrtc.Apprtc {

	/// <summary>
	/// Register ties this type to its Java class name. DoNotGenerateAcw tells the build not to
	/// generate a Java callable wrapper, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.Register ("org/webrtc/apprtc/AppRTCBluetoothManager", DoNotGenerateAcw=true)]
	public class AppRTCBluetoothManager : global::Java.Lang.Object {

		/// <summary>
		/// Holds the delegate for the Java-to-managed path of getAudioManager. It stays null until
		/// the runtime first asks for the handler, and the same instance is reused after that.
		/// </summary>
		static Delegate? cb_getAudioManager_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime reaches this by the name given in the Register attribute on GetAudioManager,
		/// not by a direct call, which is why warning 0169 is switched off around it. The null
		/// check has no lock, so two racing threads may each create a delegate, and the last
		/// assignment stays.
		/// </summary>
		static Delegate GetGetAudioManager_Landroid_content_Context_Handler ()
		{
			if (cb_getAudioManager_Landroid_content_Context_ == null)
				cb_getAudioManager_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetAudioManager_Landroid_content_Context_);
			return cb_getAudioManager_Landroid_content_Context_;
		}

		/// <summary>
		/// Java enters here when it calls getAudioManager on an object whose managed type overrides
		/// it. DoNotTransfer leaves the incoming local references owned by the JNI caller. The
		/// result goes back to Java as a new local reference from ToLocalJniHandle.
		/// </summary>
		static IntPtr n_GetAudioManager_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context)
		{
			// The trailing ! only silences the nullable warning; it does no runtime check.
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			global::Android.Media.AudioManager __ret = __this.GetAudioManager (context);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// The second argument is the JNI signature, and it must match the Java method exactly or
		/// the lookup fails at run time. The third argument names the handler factory above.
		/// </summary>
		[global::Android.Runtime.Register ("getAudioManager", "(Landroid/content/Context;)Landroid/media/AudioManager;", "GetGetAudioManager_Landroid_content_Context_Handler")]
		protected virtual unsafe global::Android.Media.AudioManager? GetAudioManager (global::Android.Content.Context? context)
		{
			try {
				// The argument buffer lives on the stack, with one slot per Java parameter. A null
				// context is sent as a zero handle, which Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The member key is the Java method name and its JNI signature joined by a dot;
				// _members resolves and caches the method ID from it.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAudioManager.(Landroid/content/Context;)Landroid/media/AudioManager;", this, __args);
				// TransferLocalRef gives the returned local reference to the wrapper, which
				// releases it after wrapping. A zero handle from Java yields null.
				return global::Java.Lang.Object.GetObject<global::Android.Media.AudioManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed context wrapper reachable until the JNI call returns, so a
				// finalizer cannot release its handle while Java is still using it.
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of getBluetoothProfileProxy, created on
		/// first request by the factory below.
		/// </summary>
		static Delegate? cb_getBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_I;
#pragma warning disable 0169
		static Delegate GetGetBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_IHandler ()
		{
			if (cb_getBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_I == null)
				cb_getBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLI_Z) n_GetBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_I);
			return cb_getBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_I;
		}

		/// <summary>
		/// The int profile arrives as a plain value. Only the context and the listener have to be
		/// unwrapped from JNI handles.
		/// </summary>
		static bool n_GetBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_I (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_listener, int profile)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			// The listener is unwrapped to the interface type, so a Java-implemented listener
			// still reaches managed code as a wrapper.
			var listener = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.IBluetoothProfileServiceListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.GetBluetoothProfileProxy (context, listener, profile);
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("getBluetoothProfileProxy", "(Landroid/content/Context;Landroid/bluetooth/BluetoothProfile$ServiceListener;I)Z", "GetGetBluetoothProfileProxy_Landroid_content_Context_Landroid_bluetooth_BluetoothProfile_ServiceListener_IHandler")]
		protected virtual unsafe bool GetBluetoothProfileProxy (global::Android.Content.Context? context, global::Android.Bluetooth.IBluetoothProfileServiceListener? listener, int profile)
		{
			try {
				// The three slots follow the Java parameter order: context, listener, then
				// profile. The JNI signature fixes this order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				__args [2] = new JniArgumentValue (profile);
				// The Java boolean comes back directly, with no handle to release.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("getBluetoothProfileProxy.(Landroid/content/Context;Landroid/bluetooth/BluetoothProfile$ServiceListener;I)Z", this, __args);
			} finally {
				// Only the two object arguments need KeepAlive; the int is copied by value into
				// the buffer.
				GC.KeepAlive (context);
				GC.KeepAlive (listener);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of getState.
		/// </summary>
		static Delegate? cb_getState;
#pragma warning disable 0169
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetState);
			return cb_getState;
		}

		/// <summary>
		/// Used when a managed subclass overrides GetState. The State wrapper it returns is
		/// converted to a new local reference for Java.
		/// </summary>
		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State __ret = __this.GetState ();
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// The result wraps one of the Java enum constants that the nested State type exposes. It
		/// is public, while most of the helpers here are protected.
		/// </summary>
		[global::Android.Runtime.Register ("getState", "()Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;", "GetGetStateHandler")]
		public virtual unsafe global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State GetState ()
		{
			// getState takes no parameters, so null is passed instead of an argument buffer.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getState.()Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;", this, null);
			// The ! only silences the nullable warning. A zero handle from Java would still become
			// null here.
			return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of hasPermission.
		/// </summary>
		static Delegate? cb_hasPermission_Landroid_content_Context_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetHasPermission_Landroid_content_Context_Ljava_lang_String_Handler ()
		{
			if (cb_hasPermission_Landroid_content_Context_Ljava_lang_String_ == null)
				cb_hasPermission_Landroid_content_Context_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_Z) n_HasPermission_Landroid_content_Context_Ljava_lang_String_);
			return cb_hasPermission_Landroid_content_Context_Ljava_lang_String_;
		}

		/// <summary>
		/// The Java string is copied into a .NET string by GetString. DoNotTransfer leaves the Java
		/// string's reference with the caller.
		/// </summary>
		static bool n_HasPermission_Landroid_content_Context_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_context, IntPtr native_permission)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_context, JniHandleOwnership.DoNotTransfer);
			string? permission = JNIEnv.GetString (native_permission, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.HasPermission (context, permission!);
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("hasPermission", "(Landroid/content/Context;Ljava/lang/String;)Z", "GetHasPermission_Landroid_content_Context_Ljava_lang_String_Handler")]
		protected virtual unsafe bool HasPermission (global::Android.Content.Context? context, string? permission)
		{
			// NewString creates a Java string as a new local reference, so the finally block below
			// must delete it. A null permission gives a zero handle.
			IntPtr native_permission = JNIEnv.NewString (permission);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_permission);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasPermission.(Landroid/content/Context;Ljava/lang/String;)Z", this, __args);
			} finally {
				// Deleting here frees the string's local reference even if the Java call throws.
				// The context is only kept alive, because its reference belongs to its wrapper.
				JNIEnv.DeleteLocalRef (native_permission);
				GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of logBluetoothAdapterInfo.
		/// </summary>
		static Delegate? cb_logBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_;
#pragma warning disable 0169
		static Delegate GetLogBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_Handler ()
		{
			if (cb_logBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_ == null)
				cb_logBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_LogBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_);
			return cb_logBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_;
		}

		/// <summary>
		/// This is a void callback: it unwraps the adapter and forwards it, and returns nothing to
		/// Java.
		/// </summary>
		static void n_LogBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_localAdapter)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var localAdapter = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothAdapter> (native_localAdapter, JniHandleOwnership.DoNotTransfer);
			__this.LogBluetoothAdapterInfo (localAdapter!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("logBluetoothAdapterInfo", "(Landroid/bluetooth/BluetoothAdapter;)V", "GetLogBluetoothAdapterInfo_Landroid_bluetooth_BluetoothAdapter_Handler")]
		protected virtual unsafe void LogBluetoothAdapterInfo (global::Android.Bluetooth.BluetoothAdapter? localAdapter)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null adapter is passed to Java as a zero handle. Any null check happens in the
				// Java method.
				__args [0] = new JniArgumentValue ((localAdapter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) localAdapter).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("logBluetoothAdapterInfo.(Landroid/bluetooth/BluetoothAdapter;)V", this, __args);
			} finally {
				GC.KeepAlive (localAdapter);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of this class's registerReceiver.
		/// </summary>
		static Delegate? cb_registerReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_;
#pragma warning disable 0169
		static Delegate GetRegisterReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_Handler ()
		{
			if (cb_registerReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_ == null)
				cb_registerReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_RegisterReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_);
			return cb_registerReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_;
		}

		/// <summary>
		/// Both handles are unwrapped with DoNotTransfer, so the receiver and filter references
		/// stay owned by the Java caller.
		/// </summary>
		static void n_RegisterReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_receiver, IntPtr native_filter)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var receiver = global::Java.Lang.Object.GetObject<global::Android.Content.BroadcastReceiver> (native_receiver, JniHandleOwnership.DoNotTransfer);
			var filter = global::Java.Lang.Object.GetObject<global::Android.Content.IntentFilter> (native_filter, JniHandleOwnership.DoNotTransfer);
			__this.RegisterReceiver (receiver!, filter!);
		}
#pragma warning restore 0169

		/// <summary>
		/// This is the Java class's own registerReceiver method, called virtually on this object.
		/// It is not the Context method of the same name.
		/// </summary>
		[global::Android.Runtime.Register ("registerReceiver", "(Landroid/content/BroadcastReceiver;Landroid/content/IntentFilter;)V", "GetRegisterReceiver_Landroid_content_BroadcastReceiver_Landroid_content_IntentFilter_Handler")]
		protected virtual unsafe void RegisterReceiver (global::Android.Content.BroadcastReceiver? receiver, global::Android.Content.IntentFilter? filter)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) receiver).Handle);
				__args [1] = new JniArgumentValue ((filter == null) ? IntPtr.Zero : ((global::Java.Lang.Object) filter).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("registerReceiver.(Landroid/content/BroadcastReceiver;Landroid/content/IntentFilter;)V", this, __args);
			} finally {
				// Both wrappers stay reachable until the Java call has returned.
				GC.KeepAlive (receiver);
				GC.KeepAlive (filter);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of start.
		/// </summary>
		static Delegate? cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Start);
			return cb_start;
		}

		/// <summary>
		/// The callback has no arguments; it only resolves the managed peer for native__this and
		/// calls Start.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Start ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("start", "()V", "GetStartHandler")]
		public virtual unsafe void Start ()
		{
			// No arguments and no result cross the boundary. Any state change takes place inside
			// the Java object.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("start.()V", this, null);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of startScoAudio.
		/// </summary>
		static Delegate? cb_startScoAudio;
#pragma warning disable 0169
		static Delegate GetStartScoAudioHandler ()
		{
			if (cb_startScoAudio == null)
				cb_startScoAudio = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_StartScoAudio);
			return cb_startScoAudio;
		}

		/// <summary>
		/// The bool from the managed override goes back to Java as a JNI boolean.
		/// </summary>
		static bool n_StartScoAudio (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.StartScoAudio ();
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("startScoAudio", "()Z", "GetStartScoAudioHandler")]
		public virtual unsafe bool StartScoAudio ()
		{
			// Returns the Java boolean unchanged. What false means is decided by the Java
			// implementation.
			return _members.InstanceMethods.InvokeVirtualBooleanMethod ("startScoAudio.()Z", this, null);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of stop.
		/// </summary>
		static Delegate? cb_stop;
#pragma warning disable 0169
		static Delegate GetStopHandler ()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Stop);
			return cb_stop;
		}

		/// <summary>
		/// Resolves the managed peer and forwards to Stop, with nothing to convert.
		/// </summary>
		static void n_Stop (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Stop ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop ()
		{
			// A parameterless void call. The only thing passed to Java is this object's handle.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stop.()V", this, null);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of stopScoAudio.
		/// </summary>
		static Delegate? cb_stopScoAudio;
#pragma warning disable 0169
		static Delegate GetStopScoAudioHandler ()
		{
			if (cb_stopScoAudio == null)
				cb_stopScoAudio = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_StopScoAudio);
			return cb_stopScoAudio;
		}

		/// <summary>
		/// Forwards to the managed StopScoAudio; nothing is returned to Java.
		/// </summary>
		static void n_StopScoAudio (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopScoAudio ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("stopScoAudio", "()V", "GetStopScoAudioHandler")]
		public virtual unsafe void StopScoAudio ()
		{
			// Unlike StartScoAudio, this returns no result, so the caller gets no success flag
			// from Java.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("stopScoAudio.()V", this, null);
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of this class's unregisterReceiver.
		/// </summary>
		static Delegate? cb_unregisterReceiver_Landroid_content_BroadcastReceiver_;
#pragma warning disable 0169
		static Delegate GetUnregisterReceiver_Landroid_content_BroadcastReceiver_Handler ()
		{
			if (cb_unregisterReceiver_Landroid_content_BroadcastReceiver_ == null)
				cb_unregisterReceiver_Landroid_content_BroadcastReceiver_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterReceiver_Landroid_content_BroadcastReceiver_);
			return cb_unregisterReceiver_Landroid_content_BroadcastReceiver_;
		}

		/// <summary>
		/// The receiver handle is borrowed with DoNotTransfer; the local reference stays with Java.
		/// </summary>
		static void n_UnregisterReceiver_Landroid_content_BroadcastReceiver_ (IntPtr jnienv, IntPtr native__this, IntPtr native_receiver)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var receiver = global::Java.Lang.Object.GetObject<global::Android.Content.BroadcastReceiver> (native_receiver, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterReceiver (receiver!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("unregisterReceiver", "(Landroid/content/BroadcastReceiver;)V", "GetUnregisterReceiver_Landroid_content_BroadcastReceiver_Handler")]
		protected virtual unsafe void UnregisterReceiver (global::Android.Content.BroadcastReceiver? receiver)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null receiver becomes a zero handle, and the Java method decides how to handle
				// it.
				__args [0] = new JniArgumentValue ((receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) receiver).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("unregisterReceiver.(Landroid/content/BroadcastReceiver;)V", this, __args);
			} finally {
				GC.KeepAlive (receiver);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed path of updateDevice.
		/// </summary>
		static Delegate? cb_updateDevice;
#pragma warning disable 0169
		static Delegate GetUpdateDeviceHandler ()
		{
			if (cb_updateDevice == null)
				cb_updateDevice = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UpdateDevice);
			return cb_updateDevice;
		}

		/// <summary>
		/// Resolves the managed peer and calls UpdateDevice, so a managed override runs when Java
		/// calls updateDevice.
		/// </summary>
		static void n_UpdateDevice (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Org.Webrtc.Apprtc.AppRTCBluetoothManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UpdateDevice ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("updateDevice", "()V", "GetUpdateDeviceHandler")]
		public virtual unsafe void UpdateDevice ()
		{
			// A void, parameterless Java call on this object.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("updateDevice.()V", this, null);
		}

		/// <summary>
		/// The connector is empty because Java cannot override constructors, so there is no handler
		/// to register.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Lorg/webrtc/apprtc/AppRTCAudioManager;)V", "")]
		protected unsafe AppRTCBluetoothManager (global::Android.Content.Context? context, global::Org.Webrtc.Apprtc.AppRTCAudioManager? audioManager) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Chaining to base with IntPtr.Zero leaves the wrapper without a Java object. A
			// non-zero Handle means this peer was already bound to a Java instance, for example
			// one created from the Java side, so creating a second Java object has to be skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((audioManager == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audioManager).Handle);
				// Passing GetType() instead of this base type lets a managed subclass create an
				// instance of its own Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Lorg/webrtc/apprtc/AppRTCAudioManager;)V", GetType (), __args);
				// The handle is attached before FinishCreateInstance completes construction, so
				// the managed peer is already linked to the Java object by then.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Lorg/webrtc/apprtc/AppRTCAudioManager;)V", this, __args);
			} finally {
				// Both arguments stay reachable until construction has finished using their
				// handles.
				GC.KeepAlive (context);
				GC.KeepAlive (audioManager);
			}
		}

		/// <summary>
		/// The new keyword hides the inherited member. This one returns the JNI class reference
		/// that _members holds for this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Per-type cache of the Java class and the method and field IDs, keyed by the
		/// name.signature strings used above. Every instance call in this class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("org/webrtc/apprtc/AppRTCBluetoothManager", typeof (AppRTCBluetoothManager));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// binding represents. The runtime uses them to choose between virtual and non-virtual Java
		/// calls when the object is a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime calls this to wrap an existing Java object. transfer says whether the
		/// wrapper takes ownership of javaReference or only borrows it.
		/// </summary>
		protected AppRTCBluetoothManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// A sealed wrapper over the Java enum. Its instances come only from the static properties,
		/// ValueOf and Values.
		/// </summary>
		[global::Android.Runtime.Register ("org/webrtc/apprtc/AppRTCBluetoothManager$State", DoNotGenerateAcw=true)]
		public sealed class State : global::Java.Lang.Enum {

			[global::Android.Runtime.Register ("ERROR")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State Error {
				get {
					// Each access reads the ERROR static field through JNI again, since this
					// property caches nothing. Java enum constants are single instances, so Equals
					// against a State from GetState compares Java identity.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("ERROR.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("HEADSET_AVAILABLE")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State HeadsetAvailable {
				get {
					// Same pattern as Error: a fresh static-field read on each access, wrapped
					// with TransferLocalRef.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("HEADSET_AVAILABLE.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("HEADSET_UNAVAILABLE")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State HeadsetUnavailable {
				get {
					// Reads HEADSET_UNAVAILABLE through the static-field key; the .NET name is the
					// Java constant name in Pascal case.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("HEADSET_UNAVAILABLE.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("SCO_CONNECTED")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State ScoConnected {
				get {
					// Reads SCO_CONNECTED; as with every property here, the key string has to
					// match the Java field name and type exactly.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("SCO_CONNECTED.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("SCO_CONNECTING")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State ScoConnecting {
				get {
					// Reads SCO_CONNECTING each time it is accessed.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("SCO_CONNECTING.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("SCO_DISCONNECTING")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State ScoDisconnecting {
				get {
					// Reads SCO_DISCONNECTING each time it is accessed.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("SCO_DISCONNECTING.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("UNINITIALIZED")]
			public static global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State Uninitialized {
				get {
					// Reads UNINITIALIZED each time it is accessed.
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (_members.StaticFields.GetObjectValue ("UNINITIALIZED.Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Hides the inherited class_ref and returns the nested enum's own Java class
			/// reference.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// A separate member cache for the nested class, keyed by its $-qualified Java name and
			/// not shared with the outer _members.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("org/webrtc/apprtc/AppRTCBluetoothManager$State", typeof (State));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so only the binding runtime creates State wrappers around existing Java
			/// enum objects.
			/// </summary>
			internal State (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Java's Enum.valueOf matches the Java constant name exactly, for example
			/// "SCO_CONNECTED" and not ScoConnected. An unknown name makes Java throw
			/// IllegalArgumentException, which reaches the caller as a Java exception.
			/// </summary>
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;", "")]
			public static unsafe global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State ValueOf (string? name)
			{
				// The Java string is a local reference, and the finally block deletes it whether
				// or not valueOf throws.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;", __args);
					return global::Java.Lang.Object.GetObject<global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[global::Android.Runtime.Register ("values", "()[Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;", "")]
			public static unsafe global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State[] Values ()
			{
				const string __id = "values.()[Lorg/webrtc/apprtc/AppRTCBluetoothManager$State;";
				// values() returns the constants in Java declaration order, as a new array on each
				// call.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray copies the Java array into a new .NET array of State wrappers.
				// TransferLocalRef lets it release the array's local reference.
				return (global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Org.Webrtc.Apprtc.AppRTCBluetoothManager.State));
			}
		}

	}
}
