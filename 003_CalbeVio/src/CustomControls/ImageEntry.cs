using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// Entry whose underline colour is a bindable property. Gray is the default until a value is
    /// set.
    /// </summary>
    public class ImageEntry : Entry
    {
        public static readonly BindableProperty LineColorProperty =
            Bindable.Create<ImageEntry, Color>(nameof(LineColor), Color.Gray);

        public Color LineColor
        {
            get
            {
                return (Color)GetValue(LineColorProperty);
            }
            set
            {
                SetValue(LineColorProperty, value);
            }
        }
    }
}
