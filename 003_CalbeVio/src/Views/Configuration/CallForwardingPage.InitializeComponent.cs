/*
 * Builds the call forwarding page entirely in code. The page has a title view with a public number
 * picker, a header with back and info icons, a question label and a forward target selector. Below
 * them, either a scroll of five accordion sections or the announcement forwarding view is shown,
 * chosen by the view model's AnnouncementGrid. Apart from a tap handler on the main grid, all
 * interaction goes through bindings to view-model commands and flags. Styles come from
 * GetStaticResource or are set as dynamic resources.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Views.Configuration.ContentViews;
using CalbeVio.Views.Configuration.ContentViews.CallForwardingView;

namespace CalbeVio.Views.Configuration
{
    public partial class CallForwardingPage : ContentPage
    {
        /// <summary>
        /// Both fields are assigned while the options frame is built during InitializeComponent.
        /// </summary>
        private EnsureCall cvEnsureCall;
        private WhisperMessage cvWhisper;


        /// <summary>
        /// Replaces the page's resource dictionary with the two public number grid styles, so any
        /// other key passed to GetStaticResource afterwards falls through to the application
        /// resources. The main grid has auto, auto and star rows for the header, a full-width
        /// separator and the content. Its 3:94:3 star columns give, for a 400-unit width, 12, 376
        /// and 12 units, and the middle column holds the header and content.
        /// </summary>
        private void InitializeComponent()
        {
            var publicNumberGridiOS = new Style(typeof(Grid));
            publicNumberGridiOS.Setters.Add(new Setter
            {
                Property = Grid.RowDefinitionsProperty,
                Value = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(70, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) }
                }
            });

            var publicNumberGridAndroid = new Style(typeof(Grid));
            publicNumberGridAndroid.Setters.Add(new Setter
            {
                Property = Grid.RowDefinitionsProperty,
                Value = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            });

            Resources = new ResourceDictionary
            {
                { "PublicNumberGridiOS", publicNumberGridiOS },
                { "PublicNumberGridAndroid", publicNumberGridAndroid }
            };

            NavigationPage.SetHasBackButton(this, false);
            BackgroundColor = Color.White;

            NavigationPage.SetTitleView(this, CreateTitleView());

            var mainGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            var mainGridTap = new TapGestureRecognizer();
            mainGridTap.Tapped += MainGrid_Tapped;
            mainGrid.GestureRecognizers.Add(mainGridTap);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            mainGrid.Children.Add(CreateHeader());

            var headerSeparator = CreateSeparator();
            Grid.SetRow(headerSeparator, 1);
            Grid.SetColumn(headerSeparator, 0);
            Grid.SetColumnSpan(headerSeparator, 3);
            mainGrid.Children.Add(headerSeparator);

            mainGrid.Children.Add(CreateContent());

            Content = mainGrid;
        }

        /// <summary>
        /// Builds a title bar whose four columns split the width 5:80:10:5. Its row definitions
        /// come only from the PublicNumberPickerStyle dynamic style, and every child binds Grid.Row
        /// to PublicNumberRowValue, so the view model chooses the row they all sit in.
        /// </summary>
        private Grid CreateTitleView()
        {
            var titleGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            titleGrid.SetDynamicResource(VisualElement.StyleProperty, "PublicNumberPickerStyle");
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var titleFrame = new Frame
            {
                CornerRadius = 5f,
                HasShadow = false,
                BackgroundColor = Color.FromHex("#00365E")
            };
            titleFrame.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(titleFrame, 0);
            Grid.SetColumnSpan(titleFrame, 3);
            titleGrid.Children.Add(titleFrame);

            var titleLabel = new Label();
            titleLabel.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(titleLabel, 1);
            titleLabel.Style = (Style)GetStaticResource("ConfigurationPickerTitle");
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleGrid.Children.Add(titleLabel);

            var dropDownImage = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsOpaque = true,
                Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_drop_down.svg")
            };
            dropDownImage.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(dropDownImage, 2);
            dropDownImage.SetDynamicResource(View.MarginProperty, "DropdownMargin");
            dropDownImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth3andHalf");
            dropDownImage.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth3andHalf");
            dropDownImage.Aspect = Aspect.AspectFit;
            titleGrid.Children.Add(dropDownImage);

            // This transparent box is added last, so it lies above the frame, label and arrow
            // across columns 0 to 2. A tap anywhere on the picker therefore reaches
            // CmdPublicNumberPopUp and not the views below.
            var titleTapArea = new BoxView { BackgroundColor = Color.Transparent };
            titleTapArea.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(titleTapArea, 0);
            Grid.SetColumnSpan(titleTapArea, 3);
            var publicNumberTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            publicNumberTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdPublicNumberPopUp");
            titleTapArea.GestureRecognizers.Add(publicNumberTap);
            titleGrid.Children.Add(titleTapArea);

            return titleGrid;
        }

        /// <summary>
        /// Returns the header wrapper already placed in row 0, column 1 of the main grid. Its inner
        /// grid has three auto columns for the back icon, the header icon and the title, then a
        /// star column that takes the remaining width for the info icon.
        /// </summary>
        private Grid CreateHeader()
        {
            var headerMainGrid = new Grid();
            headerMainGrid.Style = (Style)GetStaticResource("HeaderMainGrid");
            Grid.SetRow(headerMainGrid, 0);
            Grid.SetColumn(headerMainGrid, 1);

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backImage = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_left.svg")
            };
            Grid.SetColumn(backImage, 0);
            backImage.Style = (Style)GetStaticResource("BackIconHeader");
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdBackTapped");
            backImage.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backImage);

            var headerIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = SvgSource("resource://CalbeVio.Resource.ic_callforwarding.svg")
            };
            headerIcon.SetDynamicResource(View.MarginProperty, "Thickness5010");
            Grid.SetColumn(headerIcon, 1);
            headerIcon.Style = (Style)GetStaticResource("SVGIconForHeader");
            headerGrid.Children.Add(headerIcon);

            var headerLabel = new Label { Text = "CALL FORWARDING" };
            Grid.SetColumn(headerLabel, 2);
            headerLabel.Style = (Style)GetStaticResource("LableForHeader");
            headerGrid.Children.Add(headerLabel);

            var infoImage = new SvgCachedImage
            {
                Source = SvgSource("resource://CalbeVio.Resource.ic_askhelp.svg")
            };
            Grid.SetColumn(infoImage, 3);
            infoImage.Style = (Style)GetStaticResource("InfoIcon");
            // On every tap, the fixed string "CallForwarding" is passed as the parameter to the
            // bound CmdInfoTapped command.
            var infoTap = new TapGestureRecognizer { CommandParameter = "CallForwarding" };
            infoTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdInfoTapped");
            infoImage.GestureRecognizers.Add(infoTap);
            headerGrid.Children.Add(infoImage);

            headerMainGrid.Children.Add(headerGrid);
            return headerMainGrid;
        }

        /// <summary>
        /// Places the content in row 2 of the main grid, with its own 3:94:3 columns for a further
        /// inset. The scroll view and the announcement forwarding view share row 2, column 1. Only
        /// one of them shows at a time: the announcement view binds IsVisible to AnnouncementGrid,
        /// and the options frame inside the scroll binds to its inverse.
        /// </summary>
        private Grid CreateContent()
        {
            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(contentGrid, 2);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.SetDynamicResource(View.MarginProperty, "Thickness0202");
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            var questionLabel = new Label { Text = "When someone calls your Braveto, where would you like to send the call?" };
            Grid.SetRow(questionLabel, 0);
            Grid.SetColumn(questionLabel, 1);
            questionLabel.Style = (Style)GetStaticResource("CallForwardingLabel");
            contentGrid.Children.Add(questionLabel);

            contentGrid.Children.Add(CreateForwardSelector());

            var optionsScroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(optionsScroll, 2);
            Grid.SetColumn(optionsScroll, 1);
            optionsScroll.Content = CreateOptionsFrame();
            contentGrid.Children.Add(optionsScroll);

            var announcementForwarding = new AnnouncementForwarding();
            Grid.SetRow(announcementForwarding, 2);
            Grid.SetColumn(announcementForwarding, 1);
            announcementForwarding.SetBinding(VisualElement.IsVisibleProperty, new Binding("AnnouncementGrid", BindingMode.OneWay));
            contentGrid.Children.Add(announcementForwarding);

            return contentGrid;
        }

        /// <summary>
        /// The forward grid defines no rows or columns, so all three children overlap in its single
        /// cell: the ForwardCallTitle label, the drop-down arrow, and a transparent box. The box is
        /// added last so that it receives the taps for CmdCallForwardPopup.
        /// </summary>
        private Frame CreateForwardSelector()
        {
            var forwardFrame = new Frame
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 5f,
                HasShadow = false
            };
            Grid.SetRow(forwardFrame, 1);
            Grid.SetColumn(forwardFrame, 1);
            forwardFrame.BorderColor = (Color)GetStaticResource("SilverColor");
            forwardFrame.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "Thickness2020");
            forwardFrame.SetDynamicResource(View.MarginProperty, "Thickness0202");

            var forwardGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            forwardGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth8andHalf");

            var forwardLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            forwardLabel.SetBinding(Label.TextProperty, "ForwardCallTitle");
            forwardLabel.Style = (Style)GetStaticResource("ForwardingPopupLable");
            forwardGrid.Children.Add(forwardLabel);

            var forwardDropDown = new SvgCachedImage();
            forwardDropDown.Style = (Style)GetStaticResource("ConfigurationDropDown");
            forwardDropDown.Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_drop_down.svg");
            forwardGrid.Children.Add(forwardDropDown);

            var forwardTapArea = new BoxView { BackgroundColor = Color.Transparent };
            var forwardTap = new TapGestureRecognizer();
            forwardTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdCallForwardPopup");
            forwardTapArea.GestureRecognizers.Add(forwardTap);
            forwardGrid.Children.Add(forwardTapArea);

            forwardFrame.Content = forwardGrid;
            return forwardFrame;
        }

        /// <summary>
        /// Lays out five accordion sections on the even rows 0, 2, 4, 6 and 8, with separators on
        /// the odd rows 1, 3, 5 and 7. That is why exactly nine auto rows are created; adding a
        /// section needs two more rows and shifted indices.
        /// </summary>
        private Frame CreateOptionsFrame()
        {
            var optionsFrame = new Frame { Opacity = 1d };
            optionsFrame.Style = (Style)GetStaticResource("VoiceMailContentFrame");
            // InverseBoolConverter makes the frame visible only while AnnouncementGrid is false,
            // which is the opposite of the announcement view in CreateContent.
            optionsFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AnnouncementGrid", BindingMode.OneWay, (IValueConverter)GetStaticResource("InverseBoolConverter")));

            var optionsGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d)
            };
            for (int row = 0; row < 9; row++)
            {
                optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var addNumbersAccordion = AddAccordionSection(optionsGrid, 0, "Forwarding number",
                "resource://CalbeVio.Resource.CallForwarding.ic_addnumbers_dark.svg", "IsAddNumberOpened", new AddNumbers());
            // Only the forwarding number section also binds IsDisabled, so IsAddNumbersDisabled
            // can block this section on its own.
            addNumbersAccordion.SetBinding(AccordionCallForwarding.IsDisabledProperty, "IsAddNumbersDisabled");
            AddSeparatorRow(optionsGrid, 1);

            AddAccordionSection(optionsGrid, 2, "Your caller ID will show",
                "resource://CalbeVio.Resource.CallForwarding.ic_callerid_dark.svg", "IsCallerOptionOpened", new CallerOption());
            AddSeparatorRow(optionsGrid, 3);

            cvEnsureCall = new EnsureCall { StyleId = "cvEnsureCall" };
            AddAccordionSection(optionsGrid, 4, "Ensure call is answered by a person",
                "resource://CalbeVio.Resource.CallForwarding.ic_ensurecall_dark.svg", "IsEnsureCallOpened", cvEnsureCall);
            AddSeparatorRow(optionsGrid, 5);

            cvWhisper = new WhisperMessage { StyleId = "cvWhisper" };
            AddAccordionSection(optionsGrid, 6, "Whisper Message",
                "resource://CalbeVio.Resource.CallForwarding.ic_whispermessage_dark.svg", "IsWhisperMessageOpened", cvWhisper);
            AddSeparatorRow(optionsGrid, 7);

            AddAccordionSection(optionsGrid, 8, "Challenge Callers",
                "resource://CalbeVio.Resource.CallForwarding.ic_challengecallers_dark.svg", "IsChallengeCallerOpened", new ChallengeCallers());

            optionsFrame.Content = optionsGrid;
            return optionsFrame;
        }

        /// <summary>
        /// Wraps one accordion in its own zero-spacing grid, puts that grid in the given row of
        /// parent, and returns the accordion so the caller can add more bindings. Title and icon
        /// are fixed values, while IsOpen is bound to isOpenPath, so whether a section is open is
        /// held in the view model.
        /// </summary>
        private AccordionCallForwarding AddAccordionSection(Grid parent, int row, string title, string titleIcon, string isOpenPath, View content)
        {
            var sectionGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d)
            };
            Grid.SetRow(sectionGrid, row);

            var accordion = new AccordionCallForwarding();
            accordion.SetValue(AccordionCallForwarding.TitleProperty, title);
            accordion.SetValue(AccordionCallForwarding.TitleIconProperty, titleIcon);
            accordion.SetBinding(AccordionCallForwarding.IsOpenProperty, isOpenPath);
            accordion.SetValue(AccordionCallForwarding.AccordionContentViewProperty, content);

            sectionGrid.Children.Add(accordion);
            parent.Children.Add(sectionGrid);
            return accordion;
        }

        /// <summary>
        /// Sets no column, so the separator sits in column 0, and the options grid defines no other
        /// columns.
        /// </summary>
        private void AddSeparatorRow(Grid parent, int row)
        {
            var separator = CreateSeparator();
            Grid.SetRow(separator, row);
            parent.Children.Add(separator);
        }

        /// <summary>
        /// Creates a box 2 units high that fills the width and takes SeperatorColor from the
        /// resources. The caller decides its row and column.
        /// </summary>
        private BoxView CreateSeparator()
        {
            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 2d,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            separator.BackgroundColor = (Color)GetStaticResource("SeperatorColor");
            return separator;
        }

        private static ImageSource SvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        /// <summary>
        /// Checks the page's resources first and then the application's. The application indexer
        /// throws if the key is in neither, and callers cast the result, so a value of the wrong
        /// type throws as well.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
