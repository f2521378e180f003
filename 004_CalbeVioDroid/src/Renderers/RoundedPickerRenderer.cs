/*
 * Gives the native control behind a RoundedPicker the rounded_entry background and a left padding
 * derived from the element's Padding value and App.ScreenWidth; top, right and bottom padding are
 * zero.
 */
using System;

using Android.Content;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;

[assembly: ExportRenderer(typeof(RoundedPicker), typeof(RoundedPickerRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class RoundedPickerRenderer : PickerRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private RoundedPicker element;

        public RoundedPickerRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            try
            {
                if (Control != null)
                {
                    element = (RoundedPicker)Element;
                    Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.rounded_entry);
                    // Each unit of Padding is 5 percent of the screen width; Padding 2 with
                    // ScreenWidth 400 gives 400 × 10 / 100 = 40 pixels.
                    var paddingInPixel = Convert.ToInt32((App.ScreenWidth * (element.Padding * 5)) / 100);
                    // Set after the background so that the drawable's own padding does not replace
                    // it.
                    this.Control.SetPadding(paddingInPixel, 0, 0, 0);
                   
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
