/*
 * Replaces the default renderer for every Picker in the app so it draws with no underline, margin
 * or padding. After the base renderer creates the native control, the native background is removed
 * and the margins and padding of both the renderer and the native control are set to zero; any
 * exception is logged.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;

using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(BorderlessPickerRenderer))]

namespace CalbeVio.Droid.Renderers
{
    using NLog;
    using ViewGroup = Android.Views.ViewGroup;

    public class BorderlessPickerRenderer : PickerRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public BorderlessPickerRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (this.Control != null)
                {
                    // this is the native android code to remove the underline from Edittext
                    this.Control.Background = null;

                    // Copies the control's current layout parameters so its width and height are
                    // kept and only the margins change.
                    var param = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                    param.SetMargins(0, 0, 0, 0);

                    // The same parameter object goes to the renderer and the native control, so
                    // both lose their margins.
                    this.LayoutParameters = param;

                    Control.LayoutParameters = param;

                    Control.SetPadding(0, 0, 0, 0);
                    this.SetPadding(0, 0, 0, 0);

                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
