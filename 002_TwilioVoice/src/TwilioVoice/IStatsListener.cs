/*
 * Exposes a Java statistics listener to .NET and supplies an implementor that passes each stats
 * callback on to one .NET event handler. The list of reports goes into StatsEventArgs unchanged,
 * including null.
 */
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace TwilioVoice
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.twilio.voice']/interface[@name='StatsListener']"
    [Register("com/twilio/voice/StatsListener", "", "TwilioVoice.IStatsListenerInvoker")]
    public partial interface IStatsListener : IJavaObject, IJavaPeerable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.twilio.voice']/interface[@name='StatsListener']/method[@name='onStats' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.twilio.voice.StatsReport&gt;']]"
        [Register("onStats", "(Ljava/util/List;)V", "GetOnStats_Ljava_util_List_Handler:TwilioVoice.IStatsListenerInvoker, TwilioVoice.Android")]
        void OnStats(IList<StatsReport?>? statsReports);
    }
    [global::Android.Runtime.Register ("mono/com/twilio/voice/StatsListenerImplementor")]
    internal sealed class IStatsListenerImplementor : global::Java.Lang.Object, IStatsListener {

        object sender;

        public IStatsListenerImplementor (object sender) : base (
            JNIEnv.StartCreateInstance ("mono/com/twilio/voice/StatsListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) (this)).Handle, "()V");
            this.sender = sender;
		}

		/// <summary>
		/// The list and its elements may each be null, and they are forwarded as received.
		/// </summary>
		public void OnStats (System.Collections.Generic.IList<global::TwilioVoice.StatsReport?>? statsReports)
		{
			// The handler is copied to a local, so clearing it after the null check cannot cause a
			// null call.
			var h = Handler;
			if (h != null)
				h (sender, new StatsEventArgs (statsReports));
		}

		public System.EventHandler<StatsEventArgs>? Handler;
		internal static bool __IsEmpty (IStatsListenerImplementor value)
		{
			// This listener has a single handler field, so it is empty exactly when that field is
			// null.
			return value.Handler == null;
		}

	}
}
