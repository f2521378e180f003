/*
 * Builds the chat page in code: a header with a tappable call button, a bound message list and an
 * input bar.
 */
using FFImageLoading.Svg.Forms;
using CalbeVio.Interfaces;
using CalbeVio.Views.Partials;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class ChatPage : ContentPage, IView
    {
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["White"];
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, true);

            messageView = this;

            //SHOW MESSAGE ICON
            var messageIcon = new SvgCachedImage
            {
                Style = (Style)Application.Current.Resources["SVGIconForHeader"],
                IsOpaque = true,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_message_square_tab.svg"),
            };
            Grid.SetColumn(messageIcon, 0);

            //TITLE
            var titleLabel = new Label
            {
                Style = (Style)Application.Current.Resources["LableForHeader"],
                Text = "NEW MESSAGES"
            };
            Grid.SetColumn(titleLabel, 1);

            var titleGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    }
                },
                Children =
                {
                    messageIcon,
                    titleLabel
                }
            };
            titleGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 1);

            //SHOW CALL ICON
            var callIcon = new SvgCachedImage
            {
                Style = (Style)Application.Current.Resources["SVGIconForHeader"],
                IsOpaque = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_call.svg"),
            };
            Grid.SetColumn(callIcon, 0);

            //SHOW CALL
            var callLabel = new Label
            {
                Style = (Style)Application.Current.Resources["LableForHeader"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Application.Current.Resources["NavigationBarColor"],
                Text = "CALL"
            };
            Grid.SetColumn(callLabel, 1);

            var callTap = new TapGestureRecognizer();
            callTap.Tapped += tbiCall_Clicked;

            var callGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    }
                },

                Children =
                {
                    callIcon,
                    callLabel
                },
                GestureRecognizers =
                {
                    callTap
                }
            };
            callGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(callGrid, 0);
            Grid.SetColumn(callGrid, 2);

            //HEADER
            var headerGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["HeaderSecondaryMainGrid"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    titleGrid,
                    callGrid
                }
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);

            var separator = new BoxView
            {
                BackgroundColor = (Color)Application.Current.Resources["SeperatorColor"],
                HeightRequest = 2
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 3);

            lvSMSMessages = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.Fill,
                HasUnevenRows = true,
                IsGroupingEnabled = false,
                IsPullToRefreshEnabled = false,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = ListViewSelectionMode.None,
                BackgroundColor = Color.White,
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new CustomMessageCell();

                    return cell;
                })
            };
            lvSMSMessages.ItemTapped += lvSMSMessages_ItemTapped;
            lvSMSMessages.ItemSelected += lvSMSMessages_ItemSelected;
            lvSMSMessages.SetBinding(ListView.ItemsSourceProperty, new Binding("Items", BindingMode.OneWay));
            lvSMSMessages.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.RowAnimationsEnabledProperty, false);
            lvSMSMessages.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            lvSMSMessages.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshDataCommand"));
            lvSMSMessages.SetBinding(VisualElement.RotationProperty, new Binding("RotationValue"));
            Grid.SetRow(lvSMSMessages, 2);
            Grid.SetColumnSpan(lvSMSMessages, 3);

            chatInput = new ChatInputBarView
            {
                BackgroundColor = new Color(0.9372549057006836, 0.9372549057006836, 0.9372549057006836, 1)
            };
            chatInput.SetDynamicResource(VisualElement.HeightRequestProperty, "MessageEditorHeight");
            Grid.SetRow(chatInput, 3);
            Grid.SetColumnSpan(chatInput, 3);

            this.Content = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = new GridLength(75, GridUnitType.Star)
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    }
                },
                ColumnDefinitions =
                {
                        new ColumnDefinition
                        {
                            Width = new GridLength(3, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(94, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(3, GridUnitType.Star)
                        },
                },
                Children =
                {
                    headerGrid,
                    separator,
                    lvSMSMessages,
                    chatInput
                }
            };
        }
    }
}
