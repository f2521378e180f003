/*
 * Gives the native text view behind a RoundedEditorSoftKeyboard a rounded background drawable,
 * with or without a border depending on IsBorderEnabled, and removes its padding.
 */
using System;

using Android.Content;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;

[assembly: ExportRenderer(typeof(RoundedEditorSoftKeyboard), typeof(RoundedEditorSoftKeyboardRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class RoundedEditorSoftKeyboardRenderer : EditorRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private RoundedEditorSoftKeyboard element;
        public RoundedEditorSoftKeyboardRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            try
            {
                // Kept in a field; the border choice below reads IsBorderEnabled from it.
                element = (RoundedEditorSoftKeyboard)Element;

                if (Control != null)
                {
                    // Both drawables are app resources loaded through the application context.
                    if (element.IsBorderEnabled)
                        Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.rounded_entry);
                    else
                        Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.rounded_entry_without_border);

                    // Padding is cleared after the background is set, because setting a background
                    // drawable also applies that drawable's own padding.
                    this.Control.SetPadding(0, 0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
