/*
 * Builds the row template for the numbers list. Each row shows the phone-formatted number, the
 * nickname and the forwarding number, with an edit icon and a configure icon. Both tap gestures
 * take their commands from the list's BindingContext, and each passes the row item as its
 * parameter. Styles and colors come from FindResource, which checks page resources before
 * application resources. The gestures use the myNumbersList field as their binding source, and
 * InitializeComponent assigns that field before it calls CreateNumberItemTemplate.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using PhoneNumbers;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using CalbeVio.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace CalbeVio.Views
{
    public partial class MyNumbersPage : ContentPage
    {
        /// <summary>
        /// Passes the factory method rather than a finished cell, so every row the list realizes
        /// gets a new ViewCell with its own controls.
        /// </summary>
        private DataTemplate CreateNumberItemTemplate()
        {
            return new DataTemplate(CreateMyNumberCell);
        }

        /// <summary>
        /// A root grid holds a content grid split 47/6/47. The number and nickname share its top
        /// row, the forwarding block spans its second row, and a separator sits below.
        /// </summary>
        private ViewCell CreateMyNumberCell()
        {
            // One grey is shared by all three captions, while the values use the black style.
            var captionColor = Color.FromHex("#ADACAC");

            // Number column
            var numberCaption = new Label
            {
                Text = "Number",
                TextColor = captionColor,
                Style = (Style)FindResource("PopupLabel")
            };
            Grid.SetRow(numberCaption, 0);

            var numberValue = new Label
            {
                Style = (Style)FindResource("PopupLabelBlack")
            };
            // If the converter key is missing, the cast yields null and the raw number string is
            // shown unchanged.
            numberValue.SetBinding(Label.TextProperty, new Binding("number", converter: (IValueConverter)FindResource("StringToPhoneConverter")));
            Grid.SetRow(numberValue, 1);

            var numberGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(numberGrid, 0);
            Grid.SetColumn(numberGrid, 0);
            // Two Auto rows stack the caption directly above its value with no extra space.
            numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            numberGrid.Children.Add(numberCaption);
            numberGrid.Children.Add(numberValue);

            // Nickname column
            var nickNameCaption = new Label
            {
                Text = "Nickname",
                TextColor = captionColor,
                Style = (Style)FindResource("PopupLabel")
            };
            Grid.SetRow(nickNameCaption, 0);

            var nickNameValue = new Label
            {
                Style = (Style)FindResource("PopupLabelBlack"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            nickNameValue.SetBinding(Label.TextProperty, new Binding("NickName"));
            Grid.SetRow(nickNameValue, 1);

            var nickNameGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(nickNameGrid, 0);
            // Column 2 of the 47/6/47 split; column 1 is the 6-star gap between number and
            // nickname.
            Grid.SetColumn(nickNameGrid, 2);
            nickNameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            nickNameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            nickNameGrid.Children.Add(nickNameCaption);
            nickNameGrid.Children.Add(nickNameValue);

            // Forwarding number row
            var forwardingCaption = new Label
            {
                Text = "Forwarding Number",
                TextColor = captionColor,
                Style = (Style)FindResource("PopupLabel")
            };
            Grid.SetRow(forwardingCaption, 0);
            Grid.SetColumn(forwardingCaption, 0);

            var pickerTap = new TapGestureRecognizer();
            // Inside a cell the BindingContext is the row item, so the command is read from the
            // list's BindingContext, with the list itself as the binding source.
            pickerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdOpenCustomPicker", source: myNumbersList));
            // "." binds the parameter to the row item itself, so the command receives the tapped
            // number's data.
            pickerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var forwardingValue = new Label
            {
                Style = (Style)FindResource("PopupLabelBlack"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            forwardingValue.SetBinding(Label.TextProperty, new Binding("activePrivateNumber"));

            var editIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsOpaque = true,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_edit_pencil.svg"),
                Aspect = Aspect.AspectFit
            };
            // The icon takes the narrow column; its margin and size come from dynamic resources,
            // so they follow any later change to those keys.
            Grid.SetColumn(editIcon, 1);
            editIcon.SetDynamicResource(View.MarginProperty, "DropdownMargin");
            editIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "DropdownHeightWidth");
            editIcon.SetDynamicResource(VisualElement.WidthRequestProperty, "DropdownHeightWidth");

            var pickerGrid = new Grid
            {
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(pickerGrid, 1);
            Grid.SetColumn(pickerGrid, 0);
            // A 3:1 split gives the text three quarters of the width and the edit icon one
            // quarter.
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The tap is attached to the whole grid, so tapping either the text or the pencil
            // opens the picker.
            pickerGrid.GestureRecognizers.Add(pickerTap);
            pickerGrid.Children.Add(forwardingValue);
            pickerGrid.Children.Add(editIcon);

            var configureTap = new TapGestureRecognizer();
            // This follows the same pattern as the picker tap: the command comes from the list's
            // context and the row item is the parameter.
            configureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ConfigureSelected", source: myNumbersList));
            configureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            var configureIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_configure_lable.svg"),
                Scale = 1
            };
            Grid.SetRow(configureIcon, 1);
            // Column 2 of the forwarding grid places this icon under the nickname column, opposite
            // the picker in column 0.
            Grid.SetColumn(configureIcon, 2);
            configureIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "ConfigureIconHeight");
            configureIcon.GestureRecognizers.Add(configureTap);

            var forwardingGrid = new Grid
            {
                ColumnSpacing = 0
            };
            Grid.SetRow(forwardingGrid, 1);
            Grid.SetColumn(forwardingGrid, 0);
            // The span covers all three content columns. The block's own 47/6/47 split then lines
            // its picker and icon up with the number and nickname above.
            Grid.SetColumnSpan(forwardingGrid, 3);
            forwardingGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "SettingsRowHeight");
            forwardingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            forwardingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // These widths match the content grid's columns so the two rows align.
            forwardingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });
            forwardingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            forwardingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });
            forwardingGrid.Children.Add(forwardingCaption);
            forwardingGrid.Children.Add(pickerGrid);
            forwardingGrid.Children.Add(configureIcon);

            // Content area
            var contentGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0
            };
            // The cell height comes from a dynamic resource rather than from the measured content
            // alone.
            contentGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "MyNumbersListHeight");
            Grid.SetColumn(contentGrid, 1);
            // The star row takes the space left over after the Auto row has been measured for the
            // forwarding block.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });
            contentGrid.Children.Add(numberGrid);
            contentGrid.Children.Add(nickNameGrid);
            contentGrid.Children.Add(forwardingGrid);

            var separator = new BoxView
            {
                Style = (Style)FindResource("SeperatorBoxView")
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            // The separator spans all three root columns, including the 3-star margins, so it runs
            // the full width of the cell.
            Grid.SetColumnSpan(separator, 3);

            var rootGrid = new Grid
            {
                BackgroundColor = (Color)FindResource("White"),
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The 3/94/3 columns match the page's main grid, so row content lines up with the
            // header and the search bar.
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(separator);

            return new ViewCell { View = rootGrid };
        }

        /// <summary>
        /// Looks in the page's own dictionary first, then the application's. For example, a key
        /// defined only at application level fails the first lookup and is returned by the second.
        /// When neither has the key, this returns null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
