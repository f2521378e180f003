/*
 * Binds a Java listener that delivers a batch of StatsReport objects to .NET.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace TwilioVoice {

	[global::Android.Runtime.Register ("com/twilio/voice/StatsListener", "", "TwilioVoice.IStatsListenerInvoker")]
	public interface IStatsListener : global::Android.Runtime.IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// The Java signature takes a java.util.List, which is exposed here as
		/// IList&lt;StatsReport&gt;.
		/// </summary>
		[global::Android.Runtime.Register ("onStats", "(Ljava/util/List;)V", "GetOnStats_Ljava_util_List_Handler:TwilioVoice.IStatsListenerInvoker, TwilioVoice.Android")] 
		void OnStats (System.Collections.Generic.IList<global::TwilioVoice.StatsReport> statsReports);
	}
}
