using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Entry whose soft keyboard can be switched off: with IsKeyboardEnabled false (the default)
    /// the field still takes focus and text, but the platform shows no keyboard for it, as on the
    /// dial pad, where the keys type the number.
    /// </summary>
    public class EntryBorder : Entry
    {
        public static readonly BindableProperty IsKeyboardEnabledProperty =
            Bindable.Create<EntryBorder, bool>(nameof(IsKeyboardEnabled), false);

        public bool IsKeyboardEnabled
        {
            get
            {
                return (bool)GetValue(IsKeyboardEnabledProperty);
            }
            set
            {
                SetValue(IsKeyboardEnabledProperty, value);
            }
        }
    }
}
