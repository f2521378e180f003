/*
 * Gives a RoundedCornerButton a rounded rectangle background drawn with a GradientDrawable: filled
 * with CurvedBackgroundColor, a 3-pixel stroke in BorderColor, and a corner radius from
 * CurvedCornerRadius scaled by App.PercentageWithScreen and converted from dp to pixels. The
 * drawable is kept in a field so that OnElementPropertyChanged can recolor it in place when
 * CurvedBackgroundColor changes, refreshing the border color at the same time.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;

[assembly: ExportRenderer(typeof(RoundedCornerButton), typeof(RoundedCornerButtonRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class RoundedCornerButtonRenderer : ButtonRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Built in OnElementChanged and reused by OnElementPropertyChanged, which changes the
        /// colors without making a new drawable.
        /// </summary>
        private GradientDrawable _gradientBackground;

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            try
            {
                var element = (RoundedCornerButton)Element;

                // Element is null when the renderer is being detached.
                if (element == null) return;

                _gradientBackground = new GradientDrawable();
                _gradientBackground.SetShape(ShapeType.Rectangle);
                _gradientBackground.SetColor((int)element.CurvedBackgroundColor.ToAndroid());
                // The stroke width is 3 raw pixels, not dp, so the border looks thinner on denser
                // screens.
                _gradientBackground.SetStroke(3, element.BorderColor.ToAndroid());
                // The value from App.PercentageWithScreen is taken as dp and turned into pixels;
                // at a density of 2.0, 10 dp gives a 20-pixel radius.
                _gradientBackground.SetCornerRadius(DpToPixels(this.Context, Convert.ToSingle(App.PercentageWithScreen(element.CurvedCornerRadius))));

                Control.SetBackground(_gradientBackground);
                // Keeps the button text in its own case instead of Android's default upper case.
                Control.SetAllCaps(false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Scales a dp value by the screen's density; on a display with density 3.0, 8 dp returns
        /// 24 pixels.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip,
                                             valueInDp, metrics);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            try
            {
                var formsButton = sender as RoundedCornerButton;
                // Only a change to CurvedBackgroundColor updates the drawable; a change to
                // BorderColor alone appears only the next time the background color changes.
                if (e.PropertyName == RoundedCornerButton.CurvedBackgroundColorProperty.PropertyName)
                {
                    _gradientBackground.SetColor((int)formsButton.CurvedBackgroundColor.ToAndroid());
                    _gradientBackground.SetStroke(3, formsButton.BorderColor.ToAndroid());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
