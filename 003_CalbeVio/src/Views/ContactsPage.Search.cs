/*
 * Supplies the group-header template for the contacts list and clears the search entry. The
 * template property builds a new template on every read. EmptyTextBoxOfSearch posts the clear to
 * the main thread, so the text is emptied after the method has returned.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class ContactsPage
    {
        /// <summary>
        /// The header label shows each group's Key, which is also the list's GroupShortNameBinding.
        /// </summary>
        DataTemplate ContactsGroupHeaderTemplate => new DataTemplate(() =>
        {
            var headerLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.Black,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            headerLabel.SetBinding(Label.TextProperty, "Key");
            // Page resources are checked before application resources; if neither has BoldFont,
            // the label keeps the default font.
            if (Resources != null && Resources.TryGetValue("BoldFont", out var pageFont))
                headerLabel.FontFamily = (string)pageFont;
            else if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("BoldFont", out var appFont))
                headerLabel.FontFamily = (string)appFont;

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

            // The near-zero cell height together with the zero HeightRequest keeps group header
            // rows collapsed in the list.
            return new ViewCell
            {
                Height = 1e-06,
                View = headerLayout
            };
        });

        async Task EmptyTextBoxOfSearch()
        {
            try
            {
                // The clear is queued and not awaited. The outer catch covers only the queuing,
                // and the inner catch covers setting Text, which also raises the entry's
                // TextChanged handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        sbSearchContacts.Text = "";
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
