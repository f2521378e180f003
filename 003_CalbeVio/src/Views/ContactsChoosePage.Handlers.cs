/*
 * Holds the contact picker's event handlers, its logger and the template for the list's group
 * headers. RefreshContactsIfAllowed reloads contacts through the view model only when the app
 * setting and the contacts permission both allow it. Image2_OnTapped clears the search box on the
 * UI thread. GetGroupHeaderTemplate builds group headers shrunk to almost zero height, so groups
 * exist in the data but add no visible space.
 */
using Acr.UserDialogs;
using CalbeVio.CustomControls;
namespace CalbeVio.Views
{
    using System;
    using System.Threading.Tasks;
    using CalbeVio.Helper;
    using CalbeVio.Interfaces;
    using CalbeVio.ViewModels;
    using CalbeVio.ViewModels.Settings;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ContactsChoosePage : ContentPage, IView
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private async Task RefreshContactsIfAllowed()
        {
            try
            {
                // Both the app setting and a Granted contacts permission are required; otherwise
                // the call is skipped silently and the list keeps its current data.
                if (AppSettingsPageViewModel.useContacts &&
                    DevicePermissions.oPermissionContacts == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    await oContactsChoosePageViewModel.RefreshData(".ctor");
                }
            }
            catch (Exception ex)
            {
                // Errors from the refresh are logged and swallowed, so callers never see a failed
                // reload.
                Logger.Error(ex);
            }
        }

        private async Task Image2_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // The clear is queued on the main thread. Because Text is bound to StrSearch, it
                // also resets the view model's search string and raises SearchBar_OnTextChanged.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        sbSearchContacts.Text = string.Empty;

                    }
                    catch (Exception x)
                    {
                        // The queued action runs after this method returns, so the outer catch
                        // cannot see its errors; this inner handler logs them.
                        Logger.Error(x);

                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private DataTemplate GetGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var headerLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    TextColor = Color.Black,
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // Headers bind to the group's Key, the same value the list uses for group display
                // and short names.
                headerLabel.SetBinding(Label.TextProperty, "Key");

                var headerLayout = new StackLayout
                {
                    Spacing = 0,
                    HeightRequest = 0,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                headerLayout.Children.Add(headerLabel);

                // With HasUnevenRows on, this height and the layout's zero HeightRequest collapse
                // each header, so the Key label takes almost no space in the list.
                return new ViewCell
                {
                    Height = 1e-06,
                    View = headerLayout
                };
            });
        }


    }

}
