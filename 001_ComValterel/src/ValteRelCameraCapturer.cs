/*
 * Wraps the Java class com/valterel/ValteRelCameraCapturer so .NET code can drive it, subclass it
 * and use it as a WebRTC capturer observer. Each public method packs its arguments into JNI values
 * and calls the Java method of the same signature through the shared _members table, which also
 * backs the Capturer field accessor. For each method, a static handler getter lazily builds a
 * delegate to an n_ function. When Java calls a method that a managed subclass overrides, that
 * function finds the managed peer for the Java object and forwards to the virtual C# method, so
 * calls can cross in both directions. Arrays passed either way are copied back after the call, so
 * edits made on the far side reach the caller.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace Com.Valterel
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']"
	[global::Android.Runtime.Register ("com/valterel/ValteRelCameraCapturer", DoNotGenerateAcw=true)]
	public class ValteRelCameraCapturer : global::Java.Lang.Object, global::Org.Webrtc.IVideoCapturerCapturerObserver {

		/// <summary>
		/// Exposes the Java instance field named capturer directly; reads and writes go straight to
		/// the Java object, with no managed copy kept.
		/// </summary>
		[global::Android.Runtime.Register ("capturer")]
		public global::Org.Webrtc.ICameraVideoCapturer? Capturer {
			get {
				// The id joins the field name and its JNI type signature, and _members uses it to
				// look up and cache the field ID.
				const string __id = "capturer.Lorg/webrtc/CameraVideoCapturer;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef hands the local reference from the field read to the wrapper,
				// so it is released there; a null Java field has a zero handle and comes back as
				// null.
				return global::Java.Lang.Object.GetObject<global::Org.Webrtc.ICameraVideoCapturer> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "capturer.Lorg/webrtc/CameraVideoCapturer;";

				// Makes a fresh local reference for the value, or a zero handle when value is
				// null, which stores null in the Java field.
				var native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// The Java field now holds its own reference, so the temporary local reference
					// is freed even if SetValue throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
			
		/// <summary>
		/// Single shared lookup table for this Java class; every field access, constructor call and
		/// method call in this class resolves its JNI IDs through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/valterel/ValteRelCameraCapturer", typeof (ValteRelCameraCapturer));

		/// <summary>
		/// Raw handle of the Java class object, taken from the shared member table.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members, so the runtime treats this
		/// binding as the point where managed and Java class hierarchies meet.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer tells whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected ValteRelCameraCapturer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/constructor[@name='ValteRelCameraCapturer' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ValteRelCameraCapturer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when Java created the object first and the runtime built
			// this managed peer for it, so no second Java object may be made.
			if (Handle != IntPtr.Zero)
				return;

			try {


				// Passing GetType() means a managed subclass gets its own Java class instance
				// rather than a plain ValteRelCameraCapturer.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object whose handle was just
				// attached, so the handle must be set before this call.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);

			} finally {
			}
		}

		/// <summary>
		/// Cached delegate, built on first request by the getter below and then reused for every
		/// later registration.
		/// </summary>
		static Delegate? cb_InitializeVideoCapturer_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of InitializeVideoCapturer; the runtime calls it when a
		/// managed subclass overrides that method and needs a native entry point.
		/// </summary>
		static Delegate GetInitializeVideoCapturer_Landroid_content_Context_Handler ()
		{
			if (cb_InitializeVideoCapturer_Landroid_content_Context_ == null)
				cb_InitializeVideoCapturer_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_InitializeVideoCapturer_Landroid_content_Context_);
			return cb_InitializeVideoCapturer_Landroid_content_Context_;
		}

		static void n_InitializeVideoCapturer_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_applicationContext)
		{
			// DoNotTransfer is used because the references belong to the Java caller; the wrappers
			// must not free them.
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var applicationContext = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_applicationContext, JniHandleOwnership.DoNotTransfer)!;
			__this.InitializeVideoCapturer (applicationContext);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='InitializeVideoCapturer' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("InitializeVideoCapturer", "(Landroid/content/Context;)V", "GetInitializeVideoCapturer_Landroid_content_Context_Handler")]
		public virtual unsafe void InitializeVideoCapturer (global::Android.Content.Context? applicationContext)
		{
			const string __id = "InitializeVideoCapturer.(Landroid/content/Context;)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent to Java as a zero handle, which Java sees as null.
				__args [0] = new JniArgumentValue ((applicationContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) applicationContext).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the context wrapper alive until the Java call returns, so its handle
				// cannot be collected while the call is still using it.
				GC.KeepAlive (applicationContext);
			}
		}

		static Delegate? cb_UnInitializeVideoCapturer;
#pragma warning disable 0169
		static Delegate GetUnInitializeVideoCapturerHandler ()
		{
			if (cb_UnInitializeVideoCapturer == null)
				cb_UnInitializeVideoCapturer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_UnInitializeVideoCapturer);
			return cb_UnInitializeVideoCapturer;
		}

		/// <summary>
		/// Entry point from Java for UnInitializeVideoCapturer; it resolves the managed peer and
		/// runs its virtual method, which may be a subclass override.
		/// </summary>
		static void n_UnInitializeVideoCapturer (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.UnInitializeVideoCapturer ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='UnInitializeVideoCapturer' and count(parameter)=0]"
		[Register ("UnInitializeVideoCapturer", "()V", "GetUnInitializeVideoCapturerHandler")]
		public virtual unsafe void UnInitializeVideoCapturer ()
		{
			const string __id = "UnInitializeVideoCapturer.()V";

			try {
				// A null argument array is passed because the Java method takes no parameters.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_onByteBufferFrameCaptured_arrayBIIIJ;
#pragma warning disable 0169
		static Delegate GetOnByteBufferFrameCaptured_arrayBIIIJHandler ()
		{
			if (cb_onByteBufferFrameCaptured_arrayBIIIJ == null)
				cb_onByteBufferFrameCaptured_arrayBIIIJ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLIIIJ_V) n_OnByteBufferFrameCaptured_arrayBIIIJ);
			return cb_onByteBufferFrameCaptured_arrayBIIIJ;
		}

		static void n_OnByteBufferFrameCaptured_arrayBIIIJ (IntPtr jnienv, IntPtr native__this, IntPtr native_data, int width, int height, int rotation, long timeStamp)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Builds a managed copy of the Java byte array, or null when Java passed null.
			var data = (byte[]?) global::Android.Runtime.JNIEnv.GetArray (native_data, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.OnByteBufferFrameCaptured (data!, width, height, rotation, timeStamp);
			// Writes the managed array back into the Java array after the override runs, so any
			// changes to the frame bytes reach the Java caller.
			if (data != null)
				global::Android.Runtime.JNIEnv.CopyArray (data, native_data);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='onByteBufferFrameCaptured' and count(parameter)=5 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='long']]"
		[Register ("onByteBufferFrameCaptured", "([BIIIJ)V", "GetOnByteBufferFrameCaptured_arrayBIIIJHandler")]
		public virtual unsafe void OnByteBufferFrameCaptured (byte[]? data, int width, int height, int rotation, long timeStamp)
		{
			const string __id = "onByteBufferFrameCaptured.([BIIIJ)V";

			// Copies the managed bytes into a new Java array for the call; for a null data
			// argument, Java receives null.
			var native_data = JNIEnv.NewArray (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_data);
				__args [1] = new JniArgumentValue (width);
				__args [2] = new JniArgumentValue (height);
				__args [3] = new JniArgumentValue (rotation);
				__args [4] = new JniArgumentValue (timeStamp);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Copy-back and reference release happen only when a Java array was created; for
				// example, a 640x480 frame buffer changed in Java is copied back into data before
				// returning.
				if (data != null) {
					JNIEnv.CopyArray (native_data, data);
					JNIEnv.DeleteLocalRef (native_data);
				}

				// Keeps data reachable until the copy-back has finished.
				GC.KeepAlive (data);
			}
		}

		static Delegate? cb_onCapturerStarted_Z;
#pragma warning disable 0169
		static Delegate GetOnCapturerStarted_ZHandler ()
		{
			if (cb_onCapturerStarted_Z == null)
				cb_onCapturerStarted_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnCapturerStarted_Z);
			return cb_onCapturerStarted_Z;
		}

		/// <summary>
		/// Forwards Java's start-result flag to the managed peer, where an override may act on
		/// whether the capturer started.
		/// </summary>
		static void n_OnCapturerStarted_Z (IntPtr jnienv, IntPtr native__this, bool success)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCapturerStarted (success);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='onCapturerStarted' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("onCapturerStarted", "(Z)V", "GetOnCapturerStarted_ZHandler")]
		public virtual unsafe void OnCapturerStarted (bool success)
		{
			const string __id = "onCapturerStarted.(Z)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The boolean is passed as a JNI boolean, matching the (Z)V signature.
				__args [0] = new JniArgumentValue (success);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		static Delegate? cb_onCapturerStopped;
#pragma warning disable 0169
		static Delegate GetOnCapturerStoppedHandler ()
		{
			if (cb_onCapturerStopped == null)
				cb_onCapturerStopped = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCapturerStopped);
			return cb_onCapturerStopped;
		}

		/// <summary>
		/// Forwards the Java stop notification to the managed peer's virtual method.
		/// </summary>
		static void n_OnCapturerStopped (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnCapturerStopped ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='onCapturerStopped' and count(parameter)=0]"
		[Register ("onCapturerStopped", "()V", "GetOnCapturerStoppedHandler")]
		public virtual unsafe void OnCapturerStopped ()
		{
			const string __id = "onCapturerStopped.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_onFrameCaptured_Lorg_webrtc_VideoFrame_;
#pragma warning disable 0169
		static Delegate GetOnFrameCaptured_Lorg_webrtc_VideoFrame_Handler ()
		{
			if (cb_onFrameCaptured_Lorg_webrtc_VideoFrame_ == null)
				cb_onFrameCaptured_Lorg_webrtc_VideoFrame_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnFrameCaptured_Lorg_webrtc_VideoFrame_);
			return cb_onFrameCaptured_Lorg_webrtc_VideoFrame_;
		}

		static void n_OnFrameCaptured_Lorg_webrtc_VideoFrame_ (IntPtr jnienv, IntPtr native__this, IntPtr native_frame)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the Java VideoFrame without taking over its reference, so the wrapper does not
			// free the Java caller's reference.
			var frame = global::Java.Lang.Object.GetObject<global::Org.Webrtc.VideoFrame> (native_frame, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFrameCaptured (frame);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='onFrameCaptured' and count(parameter)=1 and parameter[1][@type='org.webrtc.VideoFrame']]"
		[Register ("onFrameCaptured", "(Lorg/webrtc/VideoFrame;)V", "GetOnFrameCaptured_Lorg_webrtc_VideoFrame_Handler")]
		public virtual unsafe void OnFrameCaptured (global::Org.Webrtc.VideoFrame? frame)
		{
			const string __id = "onFrameCaptured.(Lorg/webrtc/VideoFrame;)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null frame is sent as a zero handle; otherwise the Java frame object itself is
				// passed, not a copy.
				__args [0] = new JniArgumentValue ((frame == null) ? IntPtr.Zero : ((global::Java.Lang.Object) frame).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the frame wrapper until the Java call ends, so its handle stays valid
				// during the call.
				GC.KeepAlive (frame);
			}
		}

		static Delegate? cb_onTextureFrameCaptured_IIIarrayFIJ;
#pragma warning disable 0169
		static Delegate GetOnTextureFrameCaptured_IIIarrayFIJHandler ()
		{
			if (cb_onTextureFrameCaptured_IIIarrayFIJ == null)
				cb_onTextureFrameCaptured_IIIarrayFIJ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIILIJ_V) n_OnTextureFrameCaptured_IIIarrayFIJ);
			return cb_onTextureFrameCaptured_IIIarrayFIJ;
		}

		static void n_OnTextureFrameCaptured_IIIarrayFIJ (IntPtr jnienv, IntPtr native__this, int width, int height, int oesTextureId, IntPtr native_transformMatrix, int rotation, long timestamp)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Takes a managed copy of the Java float array, which holds the texture transform
			// matrix, or null when Java passed none.
			var transformMatrix = (float[]?) global::Android.Runtime.JNIEnv.GetArray (native_transformMatrix, JniHandleOwnership.DoNotTransfer, typeof (float));
			__this.OnTextureFrameCaptured (width, height, oesTextureId, transformMatrix!, rotation, timestamp);
			// Changes the override made to the matrix are copied back into the Java array so the
			// Java caller sees them.
			if (transformMatrix != null)
				global::Android.Runtime.JNIEnv.CopyArray (transformMatrix, native_transformMatrix);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='onTextureFrameCaptured' and count(parameter)=6 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='float[]'] and parameter[5][@type='int'] and parameter[6][@type='long']]"
		[Register ("onTextureFrameCaptured", "(III[FIJ)V", "GetOnTextureFrameCaptured_IIIarrayFIJHandler")]
		public virtual unsafe void OnTextureFrameCaptured (int width, int height, int oesTextureId, float[]? transformMatrix, int rotation, long timestamp)
		{
			const string __id = "onTextureFrameCaptured.(III[FIJ)V";

			// Copies the managed matrix into a new Java float array for the call; a null matrix is
			// passed to Java as null.
			var native_transformMatrix = JNIEnv.NewArray (transformMatrix);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (width);
				__args [1] = new JniArgumentValue (height);
				__args [2] = new JniArgumentValue (oesTextureId);
				__args [3] = new JniArgumentValue (native_transformMatrix);
				__args [4] = new JniArgumentValue (rotation);
				__args [5] = new JniArgumentValue (timestamp);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Pulls any changes Java made to the matrix back into the managed array, then
				// frees the local reference; skipped for null, where no Java array was made.
				if (transformMatrix != null) {
					JNIEnv.CopyArray (native_transformMatrix, transformMatrix);
					JNIEnv.DeleteLocalRef (native_transformMatrix);
				}

				GC.KeepAlive (transformMatrix);
			}
		}

		static Delegate? cb_switchCamera_I;
#pragma warning disable 0169
		static Delegate GetSwitchCamera_IHandler ()
		{
			if (cb_switchCamera_I == null)
				cb_switchCamera_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SwitchCamera_I);
			return cb_switchCamera_I;
		}

		/// <summary>
		/// Entry point from Java for switchCamera; the device id is passed through unchanged to the
		/// managed peer.
		/// </summary>
		static void n_SwitchCamera_I (IntPtr jnienv, IntPtr native__this, int newDeviceId)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Valterel.ValteRelCameraCapturer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SwitchCamera (newDeviceId);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valterel']/class[@name='ValteRelCameraCapturer']/method[@name='switchCamera' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("switchCamera", "(I)V", "GetSwitchCamera_IHandler")]
		public virtual unsafe void SwitchCamera (int newDeviceId)
		{
			const string __id = "switchCamera.(I)V";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The id goes to Java as a plain int, matching the (I)V signature; this binding
				// does not check its range.
				__args [0] = new JniArgumentValue (newDeviceId);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

	}
}
