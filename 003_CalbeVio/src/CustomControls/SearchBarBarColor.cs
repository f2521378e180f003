using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// SearchBar whose search field has a border of BorderColor, BorderWidth pixels wide. A
    /// BorderWidth of 0 keeps the platform's width.
    /// </summary>
    public class SearchBarBarColor : SearchBar
    {
        public static readonly BindableProperty BorderColorProperty =
            Bindable.Create<SearchBarBarColor, Color>(nameof(BorderColor), Color.Transparent);

        public static readonly BindableProperty BorderWidthProperty =
            Bindable.Create<SearchBarBarColor, int>(nameof(BorderWidth), 0);

        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                SetValue(BorderColorProperty, value);
            }
        }

        public int BorderWidth
        {
            get
            {
                return (int)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }
    }
}
