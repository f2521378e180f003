using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Picker drawn with rounded borders. Its left padding is Padding × 5 percent of the screen
    /// width; the default 2 gives the 10 percent of RoundedEntry.
    /// </summary>
    public class RoundedPicker : Picker
    {
        public static readonly BindableProperty PaddingProperty =
            Bindable.Create<RoundedPicker, int>(nameof(Padding), 2);

        public int Padding
        {
            get
            {
                return (int)GetValue(PaddingProperty);
            }
            set
            {
                SetValue(PaddingProperty, value);
            }
        }
    }
}
