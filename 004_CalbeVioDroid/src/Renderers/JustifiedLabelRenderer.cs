/*
 * Turns on inter-word justification for the native text view behind a JustifiedLabel on Android
 * 8.0 (API 26) and later; earlier versions keep the base renderer's alignment.
 */
using Android.Content;
using Android.OS;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(JustifiedLabel), typeof(JustifiedLabelRenderer))]

namespace CalbeVio.Droid.Renderers
{
    public class JustifiedLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // JustificationMode exists from API 26.
            if (Control != null && Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Control.JustificationMode = global::Android.Text.JustificationMode.InterWord;
            }
        }
    }
}
