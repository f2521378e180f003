/*
 * Builds the call-forwarding number screen in code. A warning frame and a numbers grid sit in one
 * root grid, and the bound IsForwardWarning value shows the warning and, through an inverse
 * converter, hides the numbers grid. The numbers grid holds a drag-and-drop list bound two-way to
 * LstTreatments and three option tiles made by CreateForwardingFrame and CreateForwardingContent.
 * All style and converter lookups go through GetStaticResource, so the local Resources dictionary
 * must be assigned before the first lookup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MimeKit;
using System.Collections.Generic;
using CalbeVio.ViewModels;
using CalbeVio.Models;
using CalbeVio.CustomControls;
using CalbeVio.Converters;
using FFImageLoading.Svg.Forms;
using Sharpnado.CollectionView.RenderedViews;
using SharpnadoCollectionView = Sharpnado.CollectionView.RenderedViews.CollectionView;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNumbers : ContentView
    {
        /// <summary>
        /// Holds the reorderable list so the view keeps a reference to it after the layout is
        /// built.
        /// </summary>
        private SharpnadoCollectionView DragdropListview;

        public AddNumbers()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            var converterGroup = new ValueConverterGroup();
            converterGroup.Add(new ConditionalTextConverter());
            converterGroup.Add(new StringToPhoneConverter());
            Resources = new ResourceDictionary();
            Resources.Add("ValueConverterGroup", converterGroup);

            // Warning shown while forwarding is not possible
            var warningTextSpan = new Span
            {
                FontFamily = (string)GetStaticResource("RegularFont"),
                FontSize = (double)GetStaticResource("SecondaryMediumFontSize")
            };
            warningTextSpan.SetBinding(Span.TextProperty, "CallForwardingWarningText");

            var warningLabel = new JustifiedLabel
            {
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            Text = "Warning ",
                            FontFamily = (string)GetStaticResource("BoldFont"),
                            FontSize = (double)GetStaticResource("SecondaryMediumFontSize")
                        },
                        warningTextSpan
                    }
                }
            };
            warningLabel.SetBinding(Label.TextColorProperty, "CallForwardingWarningTextColor");

            var warningFrame = new Frame
            {
                Style = (Style)GetStaticResource("TextFrame"),
                Content = warningLabel
            };
            warningFrame.SetBinding(VisualElement.IsVisibleProperty, "IsForwardWarning");
            warningFrame.SetBinding(VisualElement.BackgroundColorProperty, "CallForwardingFrameBackgroundColor");
            warningFrame.SetBinding(Frame.BorderColorProperty, "CallForwardingFrameBorderColor");

            // Forwarding numbers
            var numbersGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            numbersGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsForwardWarning", converter: (IValueConverter)GetStaticResource("InverseBoolConverter")));

            var addNumberLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)GetStaticResource("CallForwardingLabel")
            };
            Grid.SetRow(addNumberLabel, 0);
            addNumberLabel.SetDynamicResource(View.MarginProperty, "Thickness1010");
            addNumberLabel.SetBinding(Label.TextProperty, "AddNumberText");
            numbersGrid.Children.Add(addNumberLabel);

            var listGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Style = (Style)GetStaticResource("MenuListLayout")
            };
            Grid.SetRow(listGrid, 1);
            listGrid.SetDynamicResource(View.MarginProperty, "Thickness0202");
            listGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenHeight25");

            DragdropListview = new SharpnadoCollectionView
            {
                StyleId = "DragdropListview",
                BackgroundColor = Color.Transparent,
                IsEnabled = true,
                CollectionLayout = CollectionViewLayout.Vertical,
                ColumnCount = 1,
                AnimateScroll = true,
                ScrollSpeed = ScrollSpeed.Slowest,
                DragAndDropDirection = DragAndDropDirection.Free,
                DragAndDropTrigger = DragAndDropTrigger.LongTap,
                EnableDragAndDrop = true,
                Style = (Style)GetStaticResource("DragDropListLayout"),
                ItemTemplate = new DataTemplate(LoadItemTemplate)
            };
            DragdropListview.SetDynamicResource(SharpnadoCollectionView.ItemHeightProperty, "PercentageWithScreenWidth15");
            if (Device.RuntimePlatform == Device.Android)
            {
                DragdropListview.ItemSpacing = 0;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                DragdropListview.ItemSpacing = 5;
            }
            DragdropListview.SetBinding(SharpnadoCollectionView.DragAndDropEndedCommandProperty, "OnDragEnded");
            DragdropListview.SetBinding(SharpnadoCollectionView.ItemsSourceProperty, new Binding("LstTreatments", BindingMode.TwoWay));
            listGrid.Children.Add(DragdropListview);
            numbersGrid.Children.Add(listGrid);

            var addMoreLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)GetStaticResource("ThumbOffColor"),
                Text = "Add more forwarding numbers..."
            };
            Grid.SetRow(addMoreLabel, 1);
            Grid.SetRowSpan(addMoreLabel, 2);
            addMoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowDragDrop", BindingMode.TwoWay));
            addMoreLabel.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
            numbersGrid.Children.Add(addMoreLabel);

            // Forwarding options
            var optionsGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(optionsGrid, 2);

            var addNumberContent = CreateForwardingContent("resource://CalbeVio.Resource.ic_circleaddicon.svg", "Add new Number", GridLength.Star);
            addNumberContent.SetDynamicResource(View.MarginProperty, "Thickness1010");
            var addNumberFrame = CreateForwardingFrame("Thickness00Half0", "1", addNumberContent);
            addNumberFrame.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetRow(addNumberFrame, 0);
            Grid.SetColumn(addNumberFrame, 0);
            optionsGrid.Children.Add(addNumberFrame);

            var sendToAppContent = CreateForwardingContent("resource://CalbeVio.Resource.ic_sendcallslogo.svg", "Send calls to App", GridLength.Star);
            sendToAppContent.SetDynamicResource(View.MarginProperty, "Thickness1010");
            var sendToAppFrame = CreateForwardingFrame("ThicknessHalf000", "2", sendToAppContent);
            sendToAppFrame.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetRow(sendToAppFrame, 0);
            Grid.SetColumn(sendToAppFrame, 1);
            optionsGrid.Children.Add(sendToAppFrame);

            var sendToWebPhoneContent = CreateForwardingContent("resource://CalbeVio.Resource.ic_sendcallslogo.svg", "Send calls to Web Phone", GridLength.Auto);
            var sendToWebPhoneFrame = CreateForwardingFrame("Thickness0200", "3", sendToWebPhoneContent);
            Grid.SetRow(sendToWebPhoneFrame, 1);
            Grid.SetColumn(sendToWebPhoneFrame, 0);
            Grid.SetColumnSpan(sendToWebPhoneFrame, 2);
            optionsGrid.Children.Add(sendToWebPhoneFrame);

            numbersGrid.Children.Add(optionsGrid);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            rootGrid.Children.Add(warningFrame);
            rootGrid.Children.Add(numbersGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// Each tile sends its commandParameter ("1", "2" or "3") to CmdForwardCallTo, so the
        /// command can tell which option was tapped.
        /// </summary>
        private Frame CreateForwardingFrame(string marginKey, string commandParameter, Grid content)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 5,
                HasShadow = false,
                BackgroundColor = (Color)GetStaticResource("NavigationBarColor"),
                Content = content
            };
            frame.SetDynamicResource(View.MarginProperty, marginKey);
            frame.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth9");

            var tapGesture = new TapGestureRecognizer { CommandParameter = commandParameter };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "CmdForwardCallTo");
            frame.GestureRecognizers.Add(tapGesture);
            return frame;
        }

        /// <summary>
        /// The icon column is sized to the image, and the text column takes the given width. The
        /// web phone tile passes Auto because it spans both columns.
        /// </summary>
        private Grid CreateForwardingContent(string imageSource, string text, GridLength textColumnWidth)
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = textColumnWidth }
                }
            };

            var image = new SvgCachedImage
            {
                IsOpaque = true,
                Style = (Style)GetStaticResource("AddForwardingNumberImg"),
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(imageSource)
            };
            Grid.SetColumn(image, 0);
            grid.Children.Add(image);

            var label = new Label
            {
                Text = text,
                Style = (Style)GetStaticResource("AddForwardingNumberLbl")
            };
            Grid.SetColumn(label, 1);
            grid.Children.Add(label);

            return grid;
        }

        /// <summary>
        /// Checks the view's own dictionary first, then the application's. For example,
        /// "ValueConverterGroup" is found locally, while any other key must come from
        /// Application.Current or a KeyNotFoundException is thrown.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
            {
                return localValue;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
