/*
 * Carries a list of stats reports as event arguments and wraps a Java StatsListener object so
 * managed code can pass it reports, while a static callback lets Java deliver onStats to a managed
 * listener. StatsEventArgs only stores the list it receives. IStatsListenerInvoker checks the
 * handle in Validate, holds a global reference to the object's runtime class, and resolves the
 * onStats method ID on first use.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice
{
	public class StatsEventArgs : EventArgs
	{
		/// <summary>
		/// Stored as given: the constructor neither copies nor checks the list.
		/// </summary>
		IList<StatsReport> statsReports;

		public IList<StatsReport> StatsReports
		{
			get { return statsReports; }
		}

		public StatsEventArgs(IList<StatsReport> statsReports) : base()
		{
			this.statsReports = statsReports;
		}
	}

	[global::Android.Runtime.Register ("com/twilio/voice/StatsListener", DoNotGenerateAcw=true)]
	internal class IStatsListenerInvoker : global::Java.Lang.Object, IStatsListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/twilio/voice/StatsListener", typeof (IStatsListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static IStatsListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IStatsListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle to an object that does not implement the
		/// Java interface fails with InvalidCastException.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.twilio.voice.StatsListener'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IStatsListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class reference is promoted to a global one for GetMethodID in OnStats and for
			// ThresholdClass; Dispose deletes it.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached after the first call, so the JNI onStats binding reuses a single delegate.
		/// </summary>
		static Delegate? cb_onStats_Ljava_util_List_;
		static Delegate GetOnStats_Ljava_util_List_Handler ()
		{
			if (cb_onStats_Ljava_util_List_ == null)
				cb_onStats_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnStats_Ljava_util_List_);
			return cb_onStats_Ljava_util_List_;
		}

		static void n_OnStats_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_statsReports)
		{
			global::TwilioVoice.IStatsListener __this = global::Java.Lang.Object.GetObject<global::TwilioVoice.IStatsListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming java.util.List handle as an IList of StatsReport without taking
			// ownership of the caller's reference.
			IList<global::TwilioVoice.StatsReport>? statsReports = global::Android.Runtime.JavaList<global::TwilioVoice.StatsReport>.FromJniHandle (native_statsReports, JniHandleOwnership.DoNotTransfer);
			__this.OnStats (statsReports!);
		}

		IntPtr id_onStats_Ljava_util_List_;
		public unsafe void OnStats (IList<global::TwilioVoice.StatsReport> statsReports)
		{
			// Looked up once per instance against the wrapped object's class, using the signature
			// of a void method that takes a java.util.List.
			if (id_onStats_Ljava_util_List_ == IntPtr.Zero)
				id_onStats_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "onStats", "(Ljava/util/List;)V");
			// Converts the managed list into a Java list local reference, which is deleted after
			// the call returns.
			IntPtr native_statsReports = global::Android.Runtime.JavaList<global::TwilioVoice.StatsReport>.ToLocalJniHandle (statsReports);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_statsReports);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onStats_Ljava_util_List_, __args);
			JNIEnv.DeleteLocalRef (native_statsReports);
		}

	}
}
