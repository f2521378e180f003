using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Entry drawn with rounded borders. An action entry (IsActionEntry) puts the caret at the
    /// start of its text, any other at the end.
    /// </summary>
    public class RoundedEntry : Entry
    {
        public static readonly BindableProperty IsActionEntryProperty =
            Bindable.Create<RoundedEntry, bool>(nameof(IsActionEntry), false);

        public bool IsActionEntry
        {
            get
            {
                return (bool)GetValue(IsActionEntryProperty);
            }
            set
            {
                SetValue(IsActionEntryProperty, value);
            }
        }
    }
}
