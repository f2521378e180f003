/*
 * Replaces the native control of a HyperLinkLabel with a new TextView whose AutoLinkMask is set to
 * All, so web addresses, email addresses, phone numbers and map addresses in the text become
 * tappable links. Text, text color and font size are copied from the element once, when the
 * element changes.
 */
using System;

using Android.Text.Util;
using Android.Widget;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;

[assembly: ExportRenderer(typeof(HyperLinkLabel), typeof(HyperLinkLabelRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class HyperLinkLabelRenderer : LabelRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            try
            {
                var element = (HyperLinkLabel)Element;
                // Element is null when the renderer is being detached, and nothing is built then.
                if (element == null) return;

                var textview = new TextView(Forms.Context)
                {
                    LayoutParameters = new global::Android.Views.ViewGroup.LayoutParams(
                                 global::Android.Views.ViewGroup.LayoutParams.WrapContent,
                                 global::Android.Views.ViewGroup.LayoutParams.WrapContent)
                };

                textview.SetTextColor(element.TextColor.ToAndroid());
                // All combines the web, email, phone and map link patterns.
                textview.AutoLinkMask = MatchOptions.All;

                textview.Text = element.Text;
                // Size is in dip, not sp, so the user's font scale is not applied; FontSize 14
                // gives 14 dp.
                textview.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)element.FontSize);

                // Makes the new TextView the control the renderer manages in place of the one the
                // base renderer created.
                SetNativeControl(textview);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
