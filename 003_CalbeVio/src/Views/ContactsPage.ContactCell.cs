/*
 * Builds, in code, the row cell for the contacts list: a swipeable entry with call and text
 * actions, a contact icon, the name and two numbers, plus a tappable separator. Commands, icon
 * sizes and swipe enabling are bound to the list view's BindingContext rather than to the row's
 * contact, and every command gets the row's contact as its parameter. GetResource looks up page
 * resources first and falls back to application resources. CreateSwipeItem and CreateContactTap
 * are helpers that CreateContactCell calls for each new cell.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using System.Collections.Generic;
using CalbeVio.Interfaces;
using CalbeVio.Models;

using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeVio.ViewModels;
using System.Linq.Expressions;
using Acr.UserDialogs;

namespace CalbeVio.Views
{
    public partial class ContactsPage : ContentPage, IView
    {
        List<string> contactNumbers = new List<string>();

        // flag variable for Step seekBar
        bool IsStepPoint = false;
        // Step seekbar variable
        int lastProgress = 1;
        // Row of the contacts list: swipeable contact entry with a separator below it
        private ViewCell CreateContactCell()
        {
            // Reveal mode slides the content aside to show the items underneath; RemainOpen leaves
            // the swipe open after an item is invoked.
            var swipeItems = new SwipeItems
            {
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.RemainOpen,
                Mode = SwipeMode.Reveal
            };
            // The two left items differ only in command path and icon: call first, then text.
            swipeItems.Add(CreateSwipeItem("BindingContext.CmdCall", "resource://CalbeVio.Resource.ic_call_green.svg"));
            swipeItems.Add(CreateSwipeItem("BindingContext.CmdText", "resource://CalbeVio.Resource.ic_message_square_blue.svg"));

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The proportions match the picker's row template: thin 0.5* padding rows around two
            // 20* text rows, and 3/10/84/3 columns, so the icon gets 10% of the width.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(84, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            var contactIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = GetSvgSource("resource://CalbeVio.Resource.ic_contacts_logo.svg")
            };
            Grid.SetColumn(contactIcon, 1);
            Grid.SetRow(contactIcon, 1);
            // The source is lvContacts as it is when this method runs, so the field must already
            // hold the list when a cell is built.
            contactIcon.SetBinding(HeightRequestProperty, new Binding("BindingContext.ProfileIconWidthHeight", source: lvContacts));
            contactIcon.SetBinding(WidthRequestProperty, new Binding("BindingContext.ProfileIconWidthHeight", source: lvContacts));
            // The style is applied after the size bindings; bound values outrank style setters, so
            // the style cannot override the bound size.
            contactIcon.Style = (Style)GetResource("ContactIcon");
            contentGrid.Children.Add(contactIcon);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)GetResource("Black"),
                FontFamily = (string)GetResource("MediumFont")
            };
            Grid.SetColumn(nameLabel, 2);
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
            contentGrid.Children.Add(nameLabel);

            // Two Auto columns with zero spacing place SecNumber right after Number.
            var numbersGrid = new Grid
            {
                ColumnSpacing = 0
            };
            Grid.SetColumn(numbersGrid, 2);
            Grid.SetRow(numbersGrid, 2);
            numbersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            numbersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var numberLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)GetResource("SecondaryTextColor"),
                FontFamily = (string)GetResource("BoldFont")
            };
            Grid.SetColumn(numberLabel, 0);
            numberLabel.SetBinding(Label.TextProperty, "Number");
            numberLabel.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");
            numbersGrid.Children.Add(numberLabel);

            var secNumberLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = (Color)GetResource("SecondaryTextColor"),
                FontFamily = (string)GetResource("BoldFont")
            };
            Grid.SetColumn(secNumberLabel, 1);
            secNumberLabel.SetBinding(Label.TextProperty, "SecNumber");
            secNumberLabel.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");
            numbersGrid.Children.Add(secNumberLabel);

            contentGrid.Children.Add(numbersGrid);

            // The content grid is wrapped in another grid, and that grid becomes the SwipeView's
            // content.
            var outerGrid = new Grid
            {
                RowSpacing = 0
            };
            outerGrid.Children.Add(contentGrid);

            var swipeView = new SwipeView
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                LeftItems = swipeItems,
                Content = outerGrid
            };
            Grid.SetColumn(swipeView, 0);
            Grid.SetRow(swipeView, 0);
            // When the view model's IsSwipeEnabled is false, the whole SwipeView is disabled, and
            // the same flag hides each swipe item.
            swipeView.SetBinding(IsEnabledProperty, new Binding("BindingContext.IsSwipeEnabled", BindingMode.OneWay, source: lvContacts));
            // The start and end handlers let the page respond while a row is open.
            swipeView.SwipeStarted += Contacts_SwipeView_SwipeStarted;
            swipeView.SwipeEnded += Contacts_SwipeView_SwipeEnded;
            swipeView.Style = (Style)GetResource("ListSwipeView");
            // The tap binds to CmdContacts with the row's contact, so tapping the row or its
            // separator runs the same command.
            swipeView.GestureRecognizers.Add(CreateContactTap());

            var separator = new BoxView
            {
                Style = (Style)GetResource("SeperatorBoxView")
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            // The separator gets its own recognizer from a separate call rather than sharing the
            // swipe view's.
            separator.GestureRecognizers.Add(CreateContactTap());

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Auto rows size the cell to its content: the swipe row, then the separator.
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            rootGrid.Children.Add(swipeView);
            rootGrid.Children.Add(separator);

            return new ViewCell { View = rootGrid };
        }

        /// <summary>
        /// Builds one swipe action: commandPath is resolved against the list's BindingContext, and
        /// iconSource is an embedded SVG resource URI.
        /// </summary>
        private SwipeItemView CreateSwipeItem(string commandPath, string iconSource)
        {
            var swipeItem = new SwipeItemView
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            swipeItem.SetBinding(IsVisibleProperty, new Binding("BindingContext.IsSwipeEnabled", BindingMode.OneWay, source: lvContacts));
            swipeItem.SetBinding(SwipeItemView.CommandProperty, new Binding(commandPath, source: lvContacts));
            // "." passes the row's own BindingContext, the contact, as the command parameter.
            swipeItem.SetBinding(SwipeItemView.CommandParameterProperty, ".");
            swipeItem.BackgroundColor = (Color)GetResource("SeperatorColor");

            var iconGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // The item's width follows the view model's CancelIconWidthHeight, while the icon
            // inside uses CallMessageIconWidthHeight.
            iconGrid.SetBinding(WidthRequestProperty, new Binding("BindingContext.CancelIconWidthHeight", source: lvContacts));

            // Scale 0.6 draws the icon at 60% of its laid-out size; a 40-unit icon appears about
            // 24 units wide.
            var icon = new SvgCachedImage
            {
                Source = GetSvgSource(iconSource),
                Scale = 0.6
            };
            icon.SetBinding(HeightRequestProperty, new Binding("BindingContext.CallMessageIconWidthHeight", source: lvContacts));
            icon.SetBinding(WidthRequestProperty, new Binding("BindingContext.CallMessageIconWidthHeight", source: lvContacts));
            iconGrid.Children.Add(icon);

            swipeItem.Content = iconGrid;
            return swipeItem;
        }

        private TapGestureRecognizer CreateContactTap()
        {
            var tap = new TapGestureRecognizer();
            // Each call returns a fresh recognizer bound to CmdContacts on the list's view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdContacts", source: lvContacts));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tap;
        }

        private static ImageSource GetSvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        private object GetResource(string key)
        {
            // A key found in the page's own resources wins over an application resource with the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to the application dictionary; its indexer throws if the key is missing
            // there too.
            return Application.Current.Resources[key];
        }
    }
}
