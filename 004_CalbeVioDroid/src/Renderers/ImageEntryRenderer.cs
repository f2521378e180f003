/*
 * Renders the shared ImageEntry control on Android as a native EditText with no padding, the caret
 * at the end of its text, and an underline tinted with the control's LineColor. The tint is
 * applied when the renderer first attaches to an element and again whenever LineColor changes. It
 * uses a tint list on API 21 and later and a colour filter on the background drawable before that.
 * Any exception in either path is logged and swallowed, so the entry stays unstyled and the page
 * keeps working.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NLog;

[assembly: ExportRenderer(typeof(ImageEntry), typeof(ImageEntryRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class ImageEntryRenderer : EntryRenderer
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cached on first attach; the property-change handler reads LineColor from this field, not
        /// from the sender.
        /// </summary>
        private ImageEntry element;
        private FormsEditText editText;

        public ImageEntryRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            try
            {
                // Only a first attach is styled: a renderer that is being detached or reused for
                // another element returns here, after the base class has already set up Control.
                if (e.OldElement != null || e.NewElement == null)
                    return;

                element = (ImageEntry)Element;
                editText = Control;
                Control.SetPadding(0, 0, 0, 0);

                // Places the caret after the last character, e.g. the text "abc" gives selection
                // index 3.
                Control.SetSelection(Control.Text.Length);

                if (Control == null || e.NewElement == null) return;

                // BackgroundTintList exists from API 21; older devices tint the background
                // drawable with SrcAtop instead, which recolours only the drawable's opaque
                // pixels.
                if ((int)Build.VERSION.SdkInt >= 21)
                {
                    Control.BackgroundTintList = ColorStateList.ValueOf(element.LineColor.ToAndroid());
                }
                else
                {
                    // change the color of the underline of the EditText
                    Control.Background.SetColorFilter(element.LineColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            try
            {
                ImageEntry entry = sender as ImageEntry;

                // Only LineColor needs native work here; every other property is left to the base
                // EntryRenderer.
                if (e.PropertyName == "LineColor")
                {
                    if ((int)Build.VERSION.SdkInt >= 21)
                    {
                        Control.BackgroundTintList = ColorStateList.ValueOf(element.LineColor.ToAndroid());
                    }
                    else
                    {
                        // change the color of the underline of the EditText
                        Control.Background.SetColorFilter(element.LineColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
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
