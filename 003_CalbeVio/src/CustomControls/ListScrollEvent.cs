using CalbeVio.CustomControls.Bindables;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// ListView whose scrolling can be switched off, as the pages do while a row is being swiped.
    /// Scrolling is on by default.
    /// </summary>
    public class ListScrollEvent : ListView
    {
        public static readonly BindableProperty ScrollEnabledProperty =
            Bindable.Create<ListScrollEvent, bool>(nameof(ScrollEnabled), true);

        public bool ScrollEnabled
        {
            get
            {
                return (bool)GetValue(ScrollEnabledProperty);
            }
            set
            {
                SetValue(ScrollEnabledProperty, value);
            }
        }
    }
}
