/*
 * Builds a popup for choosing a forwarding number. The constructor stores screen-relative sizes in
 * application-wide resources and binds a view model made from the page's navigation and the
 * selected virtual number. It then scrolls the list to the entry whose name matches that number's
 * active private number.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Events;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForwardingNoPopupPage : PopupPage
    {
        public ForwardingNoPopupPage(VirtualNumberWithDetail selectedItem)
        {
			InitializeComponent();

            App.PercentageWithScreen(100);
            // Each size is a percentage of the screen, stored under its ResourceKey name.
            Application.Current.Resources[nameof(ResourceKey.ForwardingNoPopupHeight)] = App.PercentageWithScreen(110);
            Application.Current.Resources[nameof(ResourceKey.TickImageHeight)] = App.PercentageWithScreen(7);
            Application.Current.Resources[nameof(ResourceKey.TopPaddingButtonGrid)] = new Thickness(0,App.PercentageWithScreen(6),0,0);

            BindingContext = new ForwardingNoPopupViewModel(this.Navigation,selectedItem);

            // Queued on the main thread so it runs after the constructor returns. The
            // null-conditional chain makes it do nothing when the list has no items source.
            Device.BeginInvokeOnMainThread(() =>
            {

                // assocPrivateNumbers
                var selectedIndex = listForwardingNoPopup?.ItemsSource?.Cast<Models.PickerModel>()?.FirstOrDefault(i => i.Name == selectedItem.activePrivateNumber);
                // Null when no entry's name equals the active private number, so the list keeps
                // its default position.
                if(selectedIndex != null)
                {
                    listForwardingNoPopup.ScrollTo(selectedIndex, ScrollToPosition.Center, false);
                }
            });

        }
    }
}
