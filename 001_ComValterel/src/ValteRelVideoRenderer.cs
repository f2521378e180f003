/*
 * Wraps the Java view com/valterel/ValteRelVideoRenderer, a subclass of WebRTC's
 * SurfaceViewRenderer, so .NET code can create it, read and write its long nativeVideoRenderer
 * field, and set its scaling. The constructors create the Java object through _members and then
 * attach its handle to this managed peer. setScalingType also works in the other direction: an n_
 * callback turns Java calls into calls on a managed override. The nested ScalingType wraps a Java
 * enum whose three constants, valueOf and values are reached through static JNI field and method
 * IDs that are cached after first use.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Interop;

namespace Com.Valterel {
	/// <summary>
	/// DoNotGenerateAcw tells the build that the Java class already exists, so no Java wrapper
	/// class is produced for this type.
	/// </summary>
	[global::Android.Runtime.Register ("com/valterel/ValteRelVideoRenderer", DoNotGenerateAcw=true)]
	public class ValteRelVideoRenderer : global::Org.Webrtc.SurfaceViewRenderer {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/valterel/ValteRelVideoRenderer", typeof (ValteRelVideoRenderer));

		/// <summary>
		/// Holds the delegate for Java-to-managed setScalingType calls once the handler method has
		/// built it. It stays null until then.
		/// </summary>
		static Delegate cb_setScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_;

		[Register ("nativeVideoRenderer")]
		public long NativeVideoRenderer {
			get {
				const string __id = "nativeVideoRenderer.J";
				// Each get reads the Java instance field directly, so it returns whatever Java
				// last stored. Nothing is cached on the managed side.
				return _members.InstanceFields.GetInt64Value (__id, this);
			}
			set {
				const string __id = "nativeVideoRenderer.J";
				// Writes straight into the Java field, so Java code that reads nativeVideoRenderer
				// sees the new value at once.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
		/// managed type these bindings describe. The base uses them to tell a call on this exact
		/// type from one on a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. transfer states whether this peer takes over that
		/// reference or leaves it with the caller.
		/// </summary>
		protected ValteRelVideoRenderer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe ValteRelVideoRenderer (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;)V";

			// A handle that is already set means the Java object exists, for example when Java
			// created it and is activating this peer. In that case creating a second Java object
			// is skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing the runtime type lets a managed subclass construct its own Java class
				// instead of this one.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// TransferLocalRef makes this peer own the new reference. The handle is bound
				// before FinishCreateInstance completes construction.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps context alive until the Java constructor has used its handle.
				global::System.GC.KeepAlive (context);
			}
		}

		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe ValteRelVideoRenderer (Context context, IAttributeSet attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/content/Context;Landroid/util/AttributeSet;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// A null attribute set is also passed as a null reference, and the two arguments
				// follow the order of the signature.
				__args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (attrs);
			}
		}

		static Delegate GetSetScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_Handler ()
		{
			// The delegate is built on first request and cached, so registering the native
			// setScalingType reuses one delegate.
			if (cb_setScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_ == null)
				cb_setScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_));
			return cb_setScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_;
		}

		static void n_SetScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_scalingType)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The enum argument is wrapped from its handle without taking ownership. A null Java
			// argument gives a null ScalingType.
			var scalingType = global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer.ScalingType> (native_scalingType, JniHandleOwnership.DoNotTransfer);
			__this.SetScalingType (scalingType);
		}

		[Register ("setScalingType", "(Lcom/valterel/ValteRelVideoRenderer$ScalingType;)V", "GetSetScalingType_Lcom_valterel_ValteRelVideoRenderer_ScalingType_Handler")]
		public virtual unsafe void SetScalingType (global::Com.Valterel.ValteRelVideoRenderer.ScalingType scalingType)
		{
			const string __id = "setScalingType.(Lcom/valterel/ValteRelVideoRenderer$ScalingType;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null scalingType reaches Java as null.
				__args [0] = new JniArgumentValue ((scalingType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) scalingType).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (scalingType);
			}
		}

		[global::Android.Runtime.Register ("com/valterel/ValteRelVideoRenderer$ScalingType", DoNotGenerateAcw=true)]
		public sealed class ScalingType : global::Java.Lang.Enum {

			static readonly JniPeerMembers _members = new XAPeerMembers ("com/valterel/ValteRelVideoRenderer$ScalingType", typeof (ScalingType));

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			static IntPtr SCALE_ASPECT_BALANCED_FIELD;
			[Register ("SCALE_ASPECT_BALANCED")]
			public static unsafe global::Com.Valterel.ValteRelVideoRenderer.ScalingType ScaleAspectBalanced {
				get  {
					// The field ID is looked up once and kept in SCALE_ASPECT_BALANCED_FIELD, but
					// the constant itself is read fresh on each get.
					if (SCALE_ASPECT_BALANCED_FIELD == IntPtr.Zero)
						SCALE_ASPECT_BALANCED_FIELD = JNIEnv.GetStaticFieldID (class_ref, "SCALE_ASPECT_BALANCED", "Lcom/valterel/ValteRelVideoRenderer$ScalingType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SCALE_ASPECT_BALANCED_FIELD);
					// TransferLocalRef hands the local reference to the lookup, which releases it,
					// so repeated gets do not pile up references.
					return global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer.ScalingType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr SCALE_ASPECT_FILL_FIELD;
			[Register ("SCALE_ASPECT_FILL")]
			public static unsafe global::Com.Valterel.ValteRelVideoRenderer.ScalingType ScaleAspectFill {
				get  {
					if (SCALE_ASPECT_FILL_FIELD == IntPtr.Zero)
						SCALE_ASPECT_FILL_FIELD = JNIEnv.GetStaticFieldID (class_ref, "SCALE_ASPECT_FILL", "Lcom/valterel/ValteRelVideoRenderer$ScalingType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SCALE_ASPECT_FILL_FIELD);
					return global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer.ScalingType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr SCALE_ASPECT_FIT_FIELD;
			[Register ("SCALE_ASPECT_FIT")]
			public static unsafe global::Com.Valterel.ValteRelVideoRenderer.ScalingType ScaleAspectFit {
				get  {
					if (SCALE_ASPECT_FIT_FIELD == IntPtr.Zero)
						SCALE_ASPECT_FIT_FIELD = JNIEnv.GetStaticFieldID (class_ref, "SCALE_ASPECT_FIT", "Lcom/valterel/ValteRelVideoRenderer$ScalingType;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SCALE_ASPECT_FIT_FIELD);
					return global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer.ScalingType> (__ret, JniHandleOwnership.TransferLocalRef);
				}
			}


			static IntPtr id_valueOf_Ljava_lang_String_;
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/valterel/ValteRelVideoRenderer$ScalingType;", "")]
			public static unsafe global::Com.Valterel.ValteRelVideoRenderer.ScalingType ValueOf (string name)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/valterel/ValteRelVideoRenderer$ScalingType;");
				// name is copied into a new Java string, and the finally block deletes it whether
				// or not valueOf throws. A name that matches no constant makes the Java enum's
				// valueOf throw.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					IntPtr __ret = JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_name));
					return global::Java.Lang.Object.GetObject<global::Com.Valterel.ValteRelVideoRenderer.ScalingType> (__ret, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			static IntPtr id_values;
			[Register ("values", "()[Lcom/valterel/ValteRelVideoRenderer$ScalingType;", "")]
			public static unsafe global::Com.Valterel.ValteRelVideoRenderer.ScalingType[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/valterel/ValteRelVideoRenderer$ScalingType;");
				// values() returns a fresh Java array. GetArray copies it into a managed array of
				// wrappers and, through TransferLocalRef, frees the Java array reference.
				return (global::Com.Valterel.ValteRelVideoRenderer.ScalingType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Valterel.ValteRelVideoRenderer.ScalingType));
			}

			/// <summary>
			/// GetObject uses this constructor when it wraps an enum reference that comes from
			/// Java.
			/// </summary>
			internal ScalingType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
