// Stand-in for Android.Widget (TextView, EditText, Button, ImageButton, Switch, SearchView, layouts, Toast) (Mono.Android):
// the text, state and settings of each widget, without drawing. A toast is shown on the device (DeviceHub.Phone).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using DeviceHub;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>Setting the text raises TextChanged, as setText does.</summary>
        public string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? "";
                OnTextChanged(before);
            }
        }

        protected virtual void OnTextChanged(string before) =>
            TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Hint { get; set; }
        /// <summary>
        /// The default is fixed at black here, while Android takes the default text color from the
        /// theme.
        /// </summary>
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
        public float TextSize { get; private set; } = 14 * 2.625f;
        public void SetTextSize(ComplexUnitType unit, float size) =>
            TextSize = TypedValue.ApplyDimension(unit, size, Context?.Resources?.DisplayMetrics ?? DisplayMetrics.Phone());
        public MatchOptions AutoLinkMask { get; set; }
        public JustificationMode JustificationMode { get; set; }
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public int CompoundDrawablePadding { get; set; }
        public bool IsTextSelectable { get; private set; }
        public void SetTextIsSelectable(bool selectable) => IsTextSelectable = selectable;
        public int TextCursorDrawable { get; private set; }
        public void SetTextCursorDrawable(int drawable) => TextCursorDrawable = drawable;
        public bool AllCaps { get; private set; }
        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        public void SetSelection(int index)
        {
            if (index < 0 || index > Text.Length)
                throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + index + " ... " + index + ") ends beyond length " + Text.Length);
            SelectionStart = SelectionEnd = index;
        }

        protected override void OnTextChanged(string before)
        {
            // The cursor moves to the end of the new text here, before the TextChanged handlers
            // run, while Android's EditText.setText puts it at the start.
            SelectionStart = SelectionEnd = Text.Length;
            base.OnTextChanged(before);
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { SetAllCaps(true); }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool Checked { get; set; }
        public void Toggle() => Checked = !Checked;
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public PorterDuff.Mode ThumbTintMode { get; set; }
        public PorterDuff.Mode TrackTintMode { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>The drawable resource shown (its name through Resources.GetResourceEntryName).</summary>
        public int ImageResource { get; private set; }
        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>A search field: the platform's layout of frames around an AutoCompleteTextView holding the query.</summary>
    public class SearchView : LinearLayout
    {
        readonly AutoCompleteTextView query;

        public SearchView(Context context) : base(context)
        {
            // search_bar > [search_badge, search_button, search_edit_frame > [search_mag_icon, search_plate > [search_src_text, search_close_btn]]]
            var bar = new LinearLayout(context);
            AddView(bar);
            bar.AddView(new TextView(context));
            bar.AddView(new ImageView(context));
            var editFrame = new LinearLayout(context);
            bar.AddView(editFrame);
            editFrame.AddView(new ImageView(context));
            var plate = new LinearLayout(context);
            editFrame.AddView(plate);
            query = new AutoCompleteTextView(context);
            plate.AddView(query);
            plate.AddView(new ImageView(context));
        }

        public bool Iconified { get; set; } = true;
        public bool IsIconfiedByDefault { get; private set; } = true;
        public void SetIconifiedByDefault(bool iconified) { IsIconfiedByDefault = iconified; if (!iconified) Iconified = false; }
        public string Query => query.Text;
        /// <summary>
        /// The submit flag is ignored here. On Android, true also submits the query to the query
        /// text listener.
        /// </summary>
        public void SetQuery(string q, bool submit) => query.Text = q;
        public string QueryHint { get => query.Hint; set => query.Hint = value; }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The context and duration are ignored here.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        /// <summary>Shows the toast on the device.</summary>
        public void Show() => Phone.Notice("toast", text);
    }
}
