using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// ViewCell that can be kept from being shown as selected: with IsSelectionEnabled false a
    /// tapped row is not highlighted.
    /// </summary>
    public class ExtendedViewCell : ViewCell
    {
        public static readonly BindableProperty IsSelectionEnabledProperty =
            Bindable.Create<ExtendedViewCell, bool>(nameof(IsSelectionEnabled), true);

        public bool IsSelectionEnabled
        {
            get
            {
                return (bool)GetValue(IsSelectionEnabledProperty);
            }
            set
            {
                SetValue(IsSelectionEnabledProperty, value);
            }
        }
    }
}
