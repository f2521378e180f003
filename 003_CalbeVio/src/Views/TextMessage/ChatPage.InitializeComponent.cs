/*
 * Builds the chat page in code: a title bar to view and edit the caller name, a header with a call
 * action, a message list and an input bar. InitializeComponent first fills page-local Resources,
 * so GetStaticResource finds those keys before the application's. The constructor then sets
 * ChatPageViewModel as binding context, which every path binding reads. LoadDataTemplate builds
 * each message row, placing and coloring the bubble by messageDirection and showing the image, a
 * download button or a spinner.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using CalbeVio.Converters;
using CalbeVio.Interfaces;
using CalbeVio.Views.Partials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EntryBorder = CalbeVio.CustomControls.EntryBorder;
using StackLayout = Xamarin.Forms.StackLayout;

namespace CalbeVio.Views.TextMessage
{
    public partial class ChatPage : ContentPage, IView
    {
        #region Fields

        private ChatPage messageView;
        private EntryBorder entryCallerName;
        private ListView lvSMSMessages;
        private KeyboardInputBarView inputBarView;

        #endregion

        #region Constructors
        public ChatPage()
        {

            // Builds the controls first, so the page handed to ChatPageViewModel already holds
            // them.
            InitializeComponent();
            oChatPageViewModel = new ViewModels.TextMessage.ChatPageViewModel(this, Navigation);
            BindingContext = oChatPageViewModel;
        }

        #endregion

        #region Layout

        /// <summary>
        /// The caller-name frame, entry, actions and tap area all sit in the row named by
        /// CallerIDEditorRowValue. Under the local style with 10, 80 and 10 shares, row 1 of a 50
        /// pt bar is 40 pt; the single-row style has only row 0.
        /// </summary>
        private void InitializeComponent()
        {
            messageView = this;

            Resources = new ResourceDictionary
            {
                { "byteArrayToImageSourceConverter", new ByteArrayToImageSourceConverter() },
                {
                    "CallerIDEditorGridiOS", new Style(typeof(Grid))
                    {
                        Setters =
                        {
                            new Setter
                            {
                                Property = Grid.RowDefinitionsProperty,
                                Value = new RowDefinitionCollection
                                {
                                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(80, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) }
                                }
                            }
                        }
                    }
                },
                {
                    "CallerIDEditorGridAndroid", new Style(typeof(Grid))
                    {
                        Setters =
                        {
                            new Setter
                            {
                                Property = Grid.RowDefinitionsProperty,
                                Value = new RowDefinitionCollection
                                {
                                    new RowDefinition { Height = GridLength.Auto }
                                }
                            }
                        }
                    }
                }
            };

            BackgroundColor = (Color)GetStaticResource("White");
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, true);

            #region Title View

            var callerIdGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            callerIdGrid.SetDynamicResource(VisualElement.StyleProperty, "CallerIDEditorStyle");
            callerIdGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            callerIdGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            callerIdGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var callerIdFrame = new Frame
            {
                CornerRadius = 5,
                HasShadow = false,
                BackgroundColor = Color.FromHex("#00365E")
            };
            Grid.SetColumn(callerIdFrame, 0);
            Grid.SetColumnSpan(callerIdFrame, 3);
            callerIdFrame.SetBinding(Grid.RowProperty, "CallerIDEditorRowValue");
            callerIdGrid.Children.Add(callerIdFrame);

            entryCallerName = new EntryBorder
            {
                HorizontalTextAlignment = TextAlignment.Start,
                IsTextPredictionEnabled = false,
                Placeholder = "Type Caller Name here",
                PlaceholderColor = Color.FromHex("#949A9C")
            };
            Grid.SetColumn(entryCallerName, 0);
            entryCallerName.SetBinding(Grid.RowProperty, "CallerIDEditorRowValue");
            entryCallerName.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsCallerNameEditable", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));
            entryCallerName.SetDynamicResource(View.MarginProperty, "Thickness2000");
            entryCallerName.SetBinding(Entry.TextProperty, "CallerIDName");
            entryCallerName.Style = (Style)GetStaticResource("CallerIDEditorEntry");
            entryCallerName.Triggers.Add(new DataTrigger(typeof(EntryBorder))
            {
                Binding = new Binding("IsCallerNameEditable", BindingMode.TwoWay),
                Value = "True",
                Setters = { new Setter { Property = Entry.FontFamilyProperty, Value = GetStaticResource("RegularFont") } }
            });
            entryCallerName.Triggers.Add(new DataTrigger(typeof(EntryBorder))
            {
                Binding = new Binding("IsCallerNameEditable", BindingMode.TwoWay),
                Value = "False",
                Setters = { new Setter { Property = Entry.FontFamilyProperty, Value = GetStaticResource("MediumFont") } }
            });
            callerIdGrid.Children.Add(entryCallerName);

            var callerIdActions = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(callerIdActions, 1);
            callerIdActions.SetDynamicResource(View.MarginProperty, "Thickness2020");
            callerIdActions.SetBinding(Grid.RowProperty, "CallerIDEditorRowValue");

            var cancelIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsOpaque = true,
                Source = SvgResource("resource://CalbeVio.Resource.ic_configurecancel.svg"),
                Aspect = Aspect.AspectFit
            };
            cancelIcon.SetBinding(VisualElement.IsVisibleProperty, "IsCallerNameEditable");
            cancelIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth7");
            cancelIcon.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth7");
            var cancelTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            cancelTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdCallerNameCancel");
            cancelTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            cancelIcon.GestureRecognizers.Add(cancelTap);
            callerIdActions.Children.Add(cancelIcon);

            var editIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsOpaque = true,
                Source = SvgResource("resource://CalbeVio.Resource.ic_configure_edit.svg"),
                Aspect = Aspect.AspectFit
            };
            editIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth7");
            editIcon.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth7");
            editIcon.Triggers.Add(new DataTrigger(typeof(SvgCachedImage))
            {
                Binding = new Binding("IsCallerNameEditable"),
                Value = "True",
                Setters = { new Setter { Property = CachedImage.SourceProperty, Value = SvgResource("resource://CalbeVio.Resource.ic_configuresave.svg") } }
            });
            editIcon.Triggers.Add(new DataTrigger(typeof(SvgCachedImage))
            {
                Binding = new Binding("IsCallerNameEditable"),
                Value = "False",
                Setters = { new Setter { Property = CachedImage.SourceProperty, Value = SvgResource("resource://CalbeVio.Resource.ic_configure_edit.svg") } }
            });
            var saveTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdCallerNameSave");
            saveTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            editIcon.GestureRecognizers.Add(saveTap);
            callerIdActions.Children.Add(editIcon);
            callerIdGrid.Children.Add(callerIdActions);

            var editArea = new BoxView { BackgroundColor = Color.Transparent };
            Grid.SetColumn(editArea, 0);
            Grid.SetColumnSpan(editArea, 3);
            editArea.SetBinding(Grid.RowProperty, "CallerIDEditorRowValue");
            editArea.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCallerNameEditable", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));
            var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdCallerNameEdit");
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            editArea.GestureRecognizers.Add(editTap);
            callerIdGrid.Children.Add(editArea);

            NavigationPage.SetTitleView(this, callerIdGrid);

            #endregion

            #region Content

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            var headerGrid = new Grid
            {
                Style = (Style)GetStaticResource("HeaderSecondaryMainGrid"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);

            var newMessagesHeader = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            newMessagesHeader.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(newMessagesHeader, 0);
            Grid.SetColumn(newMessagesHeader, 1);
            newMessagesHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            newMessagesHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var messageIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = SvgResource("resource://CalbeVio.Resource.ic_message_square_tab.svg"),
                Style = (Style)GetStaticResource("SVGIconForHeader")
            };
            Grid.SetColumn(messageIcon, 0);
            newMessagesHeader.Children.Add(messageIcon);

            var newMessagesLabel = new Label
            {
                Text = "NEW MESSAGES",
                Style = (Style)GetStaticResource("LableForHeader")
            };
            Grid.SetColumn(newMessagesLabel, 1);
            newMessagesHeader.Children.Add(newMessagesLabel);
            headerGrid.Children.Add(newMessagesHeader);

            var callHeader = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            callHeader.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(callHeader, 0);
            Grid.SetColumn(callHeader, 2);
            callHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            callHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var callTap = new TapGestureRecognizer();
            callTap.Tapped += tbiCall_Clicked;
            callHeader.GestureRecognizers.Add(callTap);

            var callIcon = new SvgCachedImage
            {
                IsOpaque = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = SvgResource("resource://CalbeVio.Resource.ic_call.svg"),
                Style = (Style)GetStaticResource("SVGIconForHeader")
            };
            Grid.SetColumn(callIcon, 0);
            callHeader.Children.Add(callIcon);

            var callLabel = new Label
            {
                Text = "CALL",
                TextColor = (Color)GetStaticResource("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)GetStaticResource("LableForHeader")
            };
            Grid.SetColumn(callLabel, 1);
            callHeader.Children.Add(callLabel);
            headerGrid.Children.Add(callHeader);
            mainGrid.Children.Add(headerGrid);

            var separator = new BoxView
            {
                BackgroundColor = (Color)GetStaticResource("SeperatorColor"),
                HeightRequest = 2
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 3);
            mainGrid.Children.Add(separator);

            lvSMSMessages = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.Fill,
                HasUnevenRows = true,
                IsGroupingEnabled = false,
                IsPullToRefreshEnabled = false,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                SelectionMode = ListViewSelectionMode.None,
                BackgroundColor = Color.White
            };
            Grid.SetRow(lvSMSMessages, 2);
            Grid.SetColumnSpan(lvSMSMessages, 3);
            lvSMSMessages.ItemTapped += OnListSMSItemTapped;
            lvSMSMessages.ItemSelected += OnListSMSItemSelected;
            lvSMSMessages.ItemAppearing += SMSList_ItemAppearing;
            lvSMSMessages.ItemDisappearing += SMSList_ItemDisappearing;
            lvSMSMessages.SetBinding(ListView.ItemsSourceProperty, "Items", BindingMode.OneWay);
            lvSMSMessages.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.RowAnimationsEnabledProperty, false);
            lvSMSMessages.SetBinding(ListView.IsRefreshingProperty, "IsBusy", BindingMode.OneWay);
            lvSMSMessages.SetBinding(ListView.RefreshCommandProperty, "RefreshDataCommand");
            lvSMSMessages.SetBinding(VisualElement.RotationProperty, "RotationValue");
            lvSMSMessages.ItemTemplate = new DataTemplate(LoadDataTemplate);
            mainGrid.Children.Add(lvSMSMessages);

            inputBarView = new KeyboardInputBarView();
            Grid.SetColumnSpan(inputBarView, 3);
            Grid.SetRow(inputBarView, 3);
            mainGrid.Children.Add(inputBarView);

            Content = mainGrid;

            #endregion
        }

        /// <summary>
        /// Called by the DataTemplate for each new cell; with RecycleElement the cell is then
        /// rebound to other messages.
        /// </summary>
        private object LoadDataTemplate()
        {
            var viewCell = new ViewCell();

            var bubble = new Frame
            {
                Padding = new Thickness(10, 6),
                CornerRadius = 10,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("#EFEFEF")
            };
            // Bubbles default to left and grey; a messageDirection of "Outbound" moves the bubble
            // right and turns it blue.
            bubble.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("messageDirection"),
                Value = "Outbound",
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#D6E9F8") }
                }
            });

            var bubbleStack = new StackLayout { Spacing = 2 };

            var mediaGrid = new Grid();
            mediaGrid.SetBinding(VisualElement.IsVisibleProperty, "ImageVisible");

            var mediaImage = new Image { Aspect = Aspect.AspectFit };
            mediaImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth40");
            mediaImage.SetBinding(Image.SourceProperty, "ImageURL");
            // DownloadPlaceholder swaps between the image and the Download button; ProgressBusy
            // shows the spinner on top.
            mediaImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("DownloadPlaceholder", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));
            var mediaTap = new TapGestureRecognizer();
            // The row's context is the message, so CmdDownload is read from the page's context
            // while "." passes that message.
            mediaTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdDownload", source: this));
            mediaTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            mediaImage.GestureRecognizers.Add(mediaTap);
            mediaGrid.Children.Add(mediaImage);

            var downloadButton = new Button { Text = "Download" };
            downloadButton.SetBinding(VisualElement.IsVisibleProperty, "DownloadPlaceholder");
            downloadButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CmdDownload", source: this));
            downloadButton.SetBinding(Button.CommandParameterProperty, ".");
            mediaGrid.Children.Add(downloadButton);

            var downloadProgress = new ActivityIndicator();
            downloadProgress.SetBinding(ActivityIndicator.IsRunningProperty, "ProgressBusy");
            downloadProgress.SetBinding(VisualElement.IsVisibleProperty, "ProgressBusy");
            mediaGrid.Children.Add(downloadProgress);
            bubbleStack.Children.Add(mediaGrid);

            var messageLabel = new Label { TextColor = (Color)GetStaticResource("Black") };
            messageLabel.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
            messageLabel.SetBinding(Label.TextProperty, "messageText");
            var messageTap = new TapGestureRecognizer();
            // The cast with "as" gives URLTapped null when the row's context is not an smsMessage.
            messageTap.Tapped += async (sender, e) => await URLTapped(((BindableObject)sender).BindingContext as Helper.BravetoAPI.smsMessage);
            messageLabel.GestureRecognizers.Add(messageTap);
            bubbleStack.Children.Add(messageLabel);

            var dateLabel = new Label { TextColor = Color.FromHex("#949A9C") };
            dateLabel.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");
            dateLabel.SetBinding(Label.TextProperty, "messageDate");
            bubbleStack.Children.Add(dateLabel);

            bubble.Content = bubbleStack;
            viewCell.View = new StackLayout { Padding = new Thickness(10, 4), Children = { bubble } };

            return viewCell;
        }

        /// <summary>
        /// Page-local Resources first, then the application dictionary, whose indexer throws when
        /// the key is in neither.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private static ImageSource SvgResource(string uri)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(uri);
        }

        #endregion
    }

}
