/*
 * Customizes the native text field behind a DialpadEntry, handling the element as an EntryBorder.
 * When IsKeyboardEnabled is false, the soft keyboard is kept from opening on focus and
 * OnPropertyChanging hides it whenever the focus state is about to change. For every element, the
 * caret is set to the end of the text, the background is made transparent and the cursor drawable
 * is replaced, through a public method on Android 10 and later or by writing a private TextView
 * field through JNI before that. Any exception is logged and ends the setup at that point.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views.InputMethods;
using Android.Widget;

using Java.Lang;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;

[assembly: ExportRenderer(typeof(DialpadEntry), typeof(DialpadEntryRenderer))]
namespace CalbeVio.Droid.Renderers
{
    public class DialpadEntryRenderer : EntryRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private EntryBorder element;

        public DialpadEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            try
            {
                // The old element is unsubscribed before the early return below, so a replaced
                // element no longer calls this renderer.
                if (e.OldElement is EntryBorder oldEntryBorder)
                {
                    oldEntryBorder.PropertyChanging -= OnPropertyChanging;
                }

                // From here on, the code runs only when a new element is attached to a fresh
                // renderer.
                if (e.OldElement != null || e.NewElement == null)
                {
                    return;
                }

                // The cast expects an EntryBorder; any other element type throws here, and the
                // exception is logged with none of the following setup applied.
                element = (EntryBorder)Element;
                var control = Control;

                // The focus handler and the keyboard suppression are added only when the keyboard
                // is disabled.
                if (!element.IsKeyboardEnabled)
                {
                    if (e.NewElement != null)
                    {
                        ((EntryBorder)e.NewElement).PropertyChanging += OnPropertyChanging;
                    }
                    if (e.OldElement != null)
                    {
                        ((EntryBorder)e.OldElement).PropertyChanging -= OnPropertyChanging;
                    }

                    // ShowSoftInputOnFocus exists from Lollipop (API 21); older versions fall back
                    // to making the text selectable.
                    if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
                    {
                        Control.ShowSoftInputOnFocus = false;
                    }
                    else
                    {
                        Control.SetTextIsSelectable(true);
                    }
                }

                // Gap in pixels between the text and any compound drawable.
                control.CompoundDrawablePadding = 25;
                // Puts the caret after the last character; for empty text the length is 0, so the
                // caret is at the start.
                Control.SetSelection(Control.Text.Length);
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);

                // SetTextCursorDrawable was added in Android 10 (API 29).
                if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Q)
                {
                    Control.SetTextCursorDrawable(Resource.Drawable.cursor);
                }
                else
                {
                    // Before API 29 there is no public setter, so the private int field
                    // mCursorDrawableRes of TextView is looked up and set through JNI to the
                    // cursor resource id.
                    IntPtr textViewClass = Android.Runtime.JNIEnv.FindClass(typeof(TextView));
                    IntPtr mCursorDrawableResProperty = Android.Runtime.JNIEnv.GetFieldID(textViewClass, "mCursorDrawableRes", "I");
                    Android.Runtime.JNIEnv.SetField(Control.Handle, mCursorDrawableResProperty, Resource.Drawable.cursor);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// PropertyChanging fires before IsFocused changes, so the keyboard is hidden both when the
        /// field gains and when it loses focus; other properties are ignored.
        /// </summary>
        private void OnPropertyChanging(object sender, PropertyChangingEventArgs propertyChangingEventArgs)
        {
            try
            {
                if (propertyChangingEventArgs.PropertyName == Entry.IsFocusedProperty.PropertyName)
                {
                    var imm = (InputMethodManager)Context.GetSystemService(global::Android.Content.Context.InputMethodService);
                    // Hides the keyboard for the window that holds this control.
                    imm.HideSoftInputFromWindow(Control.WindowToken, HideSoftInputFlags.None);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
