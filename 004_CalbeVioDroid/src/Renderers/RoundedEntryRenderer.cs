/*
 * Gives the native text field behind a RoundedEntry the rounded_entry background and left and
 * right padding equal to a percentage of App.ScreenWidth, then places the caret at the start of
 * the text for action entries or at the end otherwise.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

using CalbeVio.CustomControls;
using CalbeVio.CustomControls.Bindables;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using EditText = Android.Widget.EditText;

using NLog;

[assembly: ExportRenderer(typeof(RoundedEntry), typeof(RoundedEntryRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class RoundedEntryRenderer : EntryRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Percentage of App.ScreenWidth used for the left and right padding.
        /// </summary>
        int padding = 10;
        public RoundedEntryRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            try
            {
                var element = (RoundedEntry)e.NewElement;
                if (Control != null)
                {
                    Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.rounded_entry);

                    // With ScreenWidth 360, 360 × 10 / 100 gives 36 pixels on each side.
                    var paddingInPixel = Convert.ToInt32((App.ScreenWidth * padding) / 100);
                    // Set after the background so that the drawable's own padding does not replace
                    // these values.
                    this.Control.SetPadding(paddingInPixel, 0, paddingInPixel, 0);

                    // An action entry keeps the caret at index 0; any other entry puts it after
                    // the last character.
                    if (element.IsActionEntry)
                    {
                        Control.SetSelection(0);
                    }
                    else
                    {
                        Control.SetSelection(Control.Text.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        

    }
}
