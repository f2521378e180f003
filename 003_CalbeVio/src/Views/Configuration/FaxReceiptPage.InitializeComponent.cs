/*
 * Builds the whole fax receipt page in code. InitializeComponent sets the page resources, the
 * navigation title view and a main grid holding the header, a separator, the fax settings and a
 * notice, each made by its own builder. The builders share static helpers for star lengths, row
 * and column collections, SVG sources, tap commands and data triggers, plus FindStaticResource for
 * page or application resources. Nearly everything binds by path to the binding context, with taps
 * routed to its Cmd commands. CreateEmailList assigns listEmails before it installs the cell
 * template that uses it.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Svg.Forms;
using CalbeVio.ViewModels.Configuration;
using Xamarin.Forms;
using CalbeVio.CustomControls;
using InputRadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace CalbeVio.Views.Configuration
{
    public partial class FaxReceiptPage : KeyBoardOverlapPage
    {
        #region Private Fields
        /// <summary>
        /// Assigned in CreateEmailList; the e-mail cells bind their tap commands through its
        /// binding context, so it must exist before any cell is built.
        /// </summary>
        private CustomListView listEmails;
        /// <summary>
        /// The notice label inside the disabled-state frame, kept as a field so it can be reached
        /// after building.
        /// </summary>
        private Label disabledNotice;
        #endregion

        #region Constructor

        /// Constructor
        #endregion

        #region Layout

        /// <summary>
        /// Builds the page resources, the title view and the page content.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "PublicNumberGridiOS", CreateRowDefinitionsStyle(Star(15), Star(70), Star(15)) },
                { "PublicNumberGridAndroid", CreateRowDefinitionsStyle(GridLength.Auto) }
            };

            BackgroundColor = Color.White;
            Title = "FaxReceipt";
            NavigationPage.SetHasBackButton(this, false);

            NavigationPage.SetTitleView(this, CreateTitleView());

            var mainGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, Star(1)),
                ColumnDefinitions = Columns(Star(3), Star(94), Star(3))
            };
            mainGrid.Children.Add(CreateHeader());
            mainGrid.Children.Add(CreateSeparator());
            mainGrid.Children.Add(CreateFaxSettings());
            mainGrid.Children.Add(CreateDisabledNotice());

            Content = mainGrid;
        }

        /// <summary>
        /// Title view with the public number picker.
        /// </summary>
        private Grid CreateTitleView()
        {
            // Columns of 5, 80, 10 and 5 stars give 5%, 80%, 10% and 5% of the width. The frame
            // and tap area cover the first three (95%), the title sits in the 80% column and the
            // arrow in the 10% one.
            var titleGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = Columns(Star(5), Star(80), Star(10), Star(5))
            };
            titleGrid.SetDynamicResource(VisualElement.StyleProperty, "PublicNumberPickerStyle");

            var pickerFrame = new Frame
            {
                CornerRadius = 5f,
                HasShadow = false,
                BackgroundColor = Color.FromHex("#00365E")
            };
            // Each title element takes its row from PublicNumberRowValue, so the view model moves
            // frame, title, arrow and tap area together into a row of the grid's styled layout.
            pickerFrame.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(pickerFrame, 0);
            Grid.SetColumnSpan(pickerFrame, 3);
            titleGrid.Children.Add(pickerFrame);

            var pickerTitle = new Label
            {
                Style = (Style)FindStaticResource("ConfigurationPickerTitle")
            };
            pickerTitle.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(pickerTitle, 1);
            pickerTitle.SetBinding(Label.TextProperty, "Title");
            titleGrid.Children.Add(pickerTitle);

            var dropDownIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsOpaque = true,
                Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_drop_down.svg"),
                Aspect = Aspect.AspectFit
            };
            dropDownIcon.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(dropDownIcon, 2);
            dropDownIcon.SetDynamicResource(View.MarginProperty, "DropdownMargin");
            dropDownIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth3andHalf");
            dropDownIcon.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth3andHalf");
            titleGrid.Children.Add(dropDownIcon);

            // Added last, so the transparent box lies above the frame, title and arrow and catches
            // a single tap anywhere over the picker for CmdPublicNumberPopUp.
            var pickerTapArea = new BoxView { BackgroundColor = Color.Transparent };
            pickerTapArea.SetBinding(Grid.RowProperty, "PublicNumberRowValue");
            Grid.SetColumn(pickerTapArea, 0);
            Grid.SetColumnSpan(pickerTapArea, 3);
            AddTapCommand(pickerTapArea, "CmdPublicNumberPopUp").NumberOfTapsRequired = 1;
            titleGrid.Children.Add(pickerTapArea);

            return titleGrid;
        }

        /// <summary>
        /// Header with back button, logo, caption and help icon.
        /// </summary>
        private Grid CreateHeader()
        {
            // The outer header takes row 0 and the 94% middle column of the main grid; its layout
            // comes from the HeaderMainGrid style, which stays null if that key is found nowhere.
            var header = new Grid
            {
                Style = (Style)FindStaticResource("HeaderMainGrid")
            };
            Grid.SetRow(header, 0);
            Grid.SetColumn(header, 1);

            // Three auto columns hold the back arrow, logo and caption; the last star column takes
            // the rest and holds the help icon.
            var headerContent = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto, GridLength.Auto, Star(1))
            };
            Grid.SetRow(headerContent, 0);
            Grid.SetColumn(headerContent, 1);
            headerContent.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");

            var backIcon = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_left.svg"),
                Style = (Style)FindStaticResource("BackIconHeader")
            };
            Grid.SetColumn(backIcon, 0);
            AddTapCommand(backIcon, "CmdBackTapped");
            headerContent.Children.Add(backIcon);

            var logoIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = SvgSource("resource://CalbeVio.Resource.ic_callrecordinglogo.svg"),
                Style = (Style)FindStaticResource("SVGIconForHeader")
            };
            logoIcon.SetDynamicResource(View.MarginProperty, "Thickness5010");
            Grid.SetColumn(logoIcon, 1);
            headerContent.Children.Add(logoIcon);

            var headerLabel = new Label
            {
                Text = "FAX CAPTURE",
                Style = (Style)FindStaticResource("LableForHeader")
            };
            Grid.SetColumn(headerLabel, 2);
            headerContent.Children.Add(headerLabel);

            var infoIcon = new SvgCachedImage
            {
                Source = SvgSource("resource://CalbeVio.Resource.ic_askhelp.svg"),
                Style = (Style)FindStaticResource("InfoIcon")
            };
            Grid.SetColumn(infoIcon, 3);
            // The help command gets the string FaxReceipt as parameter; the back command gets none
            // because AddTapCommand leaves a null parameter unset.
            AddTapCommand(infoIcon, "CmdInfoTapped", "FaxReceipt");
            headerContent.Children.Add(infoIcon);

            header.Children.Add(headerContent);
            return header;
        }

        /// <summary>
        /// Fax switch and, when fax is enabled, the email options.
        /// </summary>
        private Grid CreateFaxSettings()
        {
            // The settings grid shares row 2, column 1 of the main grid with the disabled notice
            // built later. Row 0 holds the fax switch and row 1 the options.
            var settingsGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto)
            };
            Grid.SetRow(settingsGrid, 2);
            Grid.SetColumn(settingsGrid, 1);

            var faxSwitch = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(faxSwitch, 0);
            faxSwitch.SetDynamicResource(View.MarginProperty, "Thickness3200");
            // The tap sits on the whole horizontal stack, so tapping either the checkbox icon or
            // the status text runs CmdFaxCheckboxTapped.
            AddTapCommand(faxSwitch, "CmdFaxCheckboxTapped");

            var faxCheckbox = new SvgCachedImage
            {
                Style = (Style)FindStaticResource("ConfigurationCheckbox"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // Two triggers on IsFaxEnabled swap the icon source: the checked SVG for true, the
            // unchecked one for false.
            faxCheckbox.Triggers.Add(CreateDataTrigger(typeof(SvgCachedImage), "IsFaxEnabled", true,
                SvgCachedImage.SourceProperty, SvgSource("resource://CalbeVio.Resource.ic_checkbox_checked.svg")));
            faxCheckbox.Triggers.Add(CreateDataTrigger(typeof(SvgCachedImage), "IsFaxEnabled", false,
                SvgCachedImage.SourceProperty, SvgSource("resource://CalbeVio.Resource.ic_checkbox_unchecked.svg")));
            faxSwitch.Children.Add(faxCheckbox);

            var faxStatus = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
            faxStatus.SetBinding(Label.TextProperty, "StrFaxStatus");
            faxStatus.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
            faxSwitch.Children.Add(faxStatus);

            settingsGrid.Children.Add(faxSwitch);

            // Reuses the 3/94/3 column split and is visible only while IsFaxEnabled is true. It
            // places the e-mail choices in row 0, a separator in row 1 and the e-mail list in row
            // 3.
            var faxOptions = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto, Star(1)),
                ColumnDefinitions = Columns(Star(3), Star(94), Star(3))
            };
            Grid.SetRow(faxOptions, 1);
            faxOptions.SetBinding(VisualElement.IsVisibleProperty, "IsFaxEnabled");

            faxOptions.Children.Add(CreateEmailChoices());
            faxOptions.Children.Add(CreateSeparator());
            faxOptions.Children.Add(CreateEmailList());

            settingsGrid.Children.Add(faxOptions);
            return settingsGrid;
        }

        /// <summary>
        /// Choice between sending the fax by email or not.
        /// </summary>
        private Grid CreateEmailChoices()
        {
            // Three auto rows: the detection text, then the two e-mail choices at rows 1 and 2.
            var choicesGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = Rows(GridLength.Auto, GridLength.Auto, GridLength.Auto)
            };
            Grid.SetRow(choicesGrid, 0);
            Grid.SetColumn(choicesGrid, 1);
            choicesGrid.SetDynamicResource(View.MarginProperty, "Thickness0202");

            var detectLabel = new Label
            {
                Style = (Style)FindStaticResource("CallForwardingLabel"),
                Text = "We will automatically detect faxes sent to this number"
            };
            Grid.SetRow(detectLabel, 0);
            choicesGrid.Children.Add(detectLabel);

            var sendByEmail = CreateEmailChoice(1, "Send fax as email attachment",
                new Binding("CheckFaxEmail"), "True");
            sendByEmail.SetDynamicResource(View.MarginProperty, "Thickness0201");
            choicesGrid.Children.Add(sendByEmail);

            // Both radio buttons bind CheckFaxEmail, the second through the inverse converter, so
            // one shows checked for a given value; their taps send the strings True and False to
            // CmdSendFaxInEmail.
            var noEmail = CreateEmailChoice(2, "No email",
                new Binding("CheckFaxEmail", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")), "False");
            choicesGrid.Children.Add(noEmail);

            return choicesGrid;
        }

        /// <summary>
        /// One radio button row with its text and a tap area over both.
        /// </summary>
        private Grid CreateEmailChoice(int row, string text, Binding isCheckedBinding, string commandParameter)
        {
            // Builds a row of two auto columns at the given grid row, holding the radio button and
            // its caption.
            var choiceGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto)
            };
            Grid.SetRow(choiceGrid, row);

            var radioButton = new InputRadioButton
            {
                Style = (Style)FindStaticResource("ConfigurationInputRadioButton")
            };
            Grid.SetColumn(radioButton, 0);
            radioButton.SetBinding(InputRadioButton.IsCheckedProperty, isCheckedBinding);
            choiceGrid.Children.Add(radioButton);

            var choiceLabel = new Label
            {
                Text = text,
                Style = (Style)FindStaticResource("ConfigurationCheckBoxButtonText")
            };
            Grid.SetColumn(choiceLabel, 1);
            choiceGrid.Children.Add(choiceLabel);

            // Added last and spanning both columns, the box lies over the button and the caption
            // so a tap on either reaches CmdSendFaxInEmail with the given parameter.
            var tapArea = new BoxView();
            Grid.SetColumn(tapArea, 0);
            Grid.SetColumnSpan(tapArea, 2);
            AddTapCommand(tapArea, "CmdSendFaxInEmail", commandParameter);
            choiceGrid.Children.Add(tapArea);

            return choiceGrid;
        }

        /// <summary>
        /// List of email addresses and the button to add one.
        /// </summary>
        private Grid CreateEmailList()
        {
            // The list row's height is bound to FaxEmailListHeight, so the view model sizes the
            // list area while the rows around it fit their content.
            var emailListRow = new RowDefinition();
            emailListRow.SetBinding(RowDefinition.HeightProperty, "FaxEmailListHeight");

            // Placed at row 3 spanning all three option columns, with its own 4/92/4 split for the
            // label, list and add button.
            var emailGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    emailListRow,
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions = Columns(Star(4), Star(92), Star(4))
            };
            Grid.SetRow(emailGrid, 3);
            Grid.SetColumn(emailGrid, 0);
            Grid.SetColumnSpan(emailGrid, 3);

            var emailsLabel = new Label
            {
                Text = "Send attachments to these emails",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindStaticResource("CallForwardingLabel")
            };
            emailsLabel.SetDynamicResource(View.MarginProperty, "Thickness0202");
            Grid.SetRow(emailsLabel, 0);
            Grid.SetColumn(emailsLabel, 1);
            emailGrid.Children.Add(emailsLabel);

            // Assigned before the template is set, since each cell from CreateFaxEmailCell uses
            // listEmails as the source of its command bindings.
            listEmails = new CustomListView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                StyleId = "listEmails"
            };
            Grid.SetRow(listEmails, 1);
            Grid.SetColumn(listEmails, 1);
            // Items come from FaxLstEmails; the DataTemplate calls CreateFaxEmailCell for each
            // cell the list creates.
            listEmails.SetBinding(ListView.ItemsSourceProperty, "FaxLstEmails", BindingMode.TwoWay);
            listEmails.ItemSelected += listEmails_ItemSelected;
            listEmails.ItemTemplate = new DataTemplate(CreateFaxEmailCell);
            emailGrid.Children.Add(listEmails);

            var addEmailFrame = new Frame
            {
                Style = (Style)FindStaticResource("AddActionFrame")
            };
            Grid.SetRow(addEmailFrame, 2);
            Grid.SetColumn(addEmailFrame, 1);
            // The frame is enabled only while FaxEntryEditable is false, and the trigger dims it
            // to 0.6 while it is true, so the add button is disabled and dimmed together.
            addEmailFrame.SetBinding(VisualElement.IsEnabledProperty,
                new Binding("FaxEntryEditable", BindingMode.TwoWay, (IValueConverter)FindStaticResource("InverseBoolConverter")));
            AddTapCommand(addEmailFrame, "CmdFaxAddEmailTapped");
            addEmailFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "FaxEntryEditable", true,
                VisualElement.OpacityProperty, 0.6));

            var addEmailContent = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions = Columns(GridLength.Auto, GridLength.Auto)
            };

            var addIcon = new SvgCachedImage
            {
                Style = (Style)FindStaticResource("AddActionIcon"),
                Source = SvgSource("resource://CalbeVio.Resource.ic_circleaddicon.svg")
            };
            Grid.SetColumn(addIcon, 0);
            addEmailContent.Children.Add(addIcon);

            var addLabel = new Label
            {
                Text = "Add new email address",
                Style = (Style)FindStaticResource("AddActionText")
            };
            Grid.SetColumn(addLabel, 1);
            addEmailContent.Children.Add(addLabel);

            addEmailFrame.Content = addEmailContent;
            emailGrid.Children.Add(addEmailFrame);

            return emailGrid;
        }

        /// <summary>
        /// Notice shown when the fax switch is not available.
        /// </summary>
        private Grid CreateDisabledNotice()
        {
            // Same row and middle column as the settings grid, and drawn over it because it is
            // added later. It is visible only while EnableFaxSwitchFrame is true, with frame and
            // label in the 80% middle column.
            var noticeGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = Columns(Star(10), Star(80), Star(10))
            };
            Grid.SetRow(noticeGrid, 2);
            Grid.SetColumn(noticeGrid, 1);
            noticeGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth60");
            noticeGrid.SetBinding(VisualElement.IsVisibleProperty, "EnableFaxSwitchFrame");

            var noticeFrame = new Frame
            {
                BackgroundColor = Color.FromHex("#FAFAFA"),
                BorderColor = Color.FromHex("#E2E2E2"),
                HasShadow = false
            };
            Grid.SetColumn(noticeFrame, 1);
            noticeGrid.Children.Add(noticeFrame);

            // The (double) unboxing throws if LargeFontSize is missing or not a double, while a
            // missing MediumFont only leaves the family null.
            disabledNotice = new Label
            {
                TextColor = Color.FromHex("#949A9C"),
                FontFamily = (string)FindStaticResource("MediumFont"),
                FontSize = (double)FindStaticResource("LargeFontSize"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "disabledNotice"
            };
            Grid.SetColumn(disabledNotice, 1);
            noticeGrid.Children.Add(disabledNotice);

            return noticeGrid;
        }

        /// <summary>
        /// Thin separator line across all columns of the second row.
        /// </summary>
        private BoxView CreateSeparator()
        {
            // The (Color) unboxing needs SeperatorColor to be present as a Color, since a null
            // result cannot be unboxed.
            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 2d,
                BackgroundColor = (Color)FindStaticResource("SeperatorColor")
            };
            // Row 1 with a three-column span fits both callers: the main grid and the fax options
            // grid each have three columns and keep row 1 for the separator.
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 3);
            return separator;
        }

        #endregion

        #region Layout Helpers

        /// <summary>
        /// Checks the page dictionary, then the application's, and returns null when neither holds
        /// the key, so casts to reference types yield null instead of throwing.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Star(94) beside two Star(3) columns gives the middle column 94 of 100 shares of the
        /// width.
        /// </summary>
        private static GridLength Star(double value)
        {
            return new GridLength(value, GridUnitType.Star);
        }

        /// <summary>
        /// Turns the heights into row definitions in the given order; with no arguments the
        /// collection is empty.
        /// </summary>
        private static RowDefinitionCollection Rows(params GridLength[] heights)
        {
            var rows = new RowDefinitionCollection();
            foreach (var height in heights)
                rows.Add(new RowDefinition { Height = height });
            return rows;
        }

        /// <summary>
        /// Same as Rows for widths, so Columns(Star(3), Star(94), Star(3)) gives three columns of
        /// 3%, 94% and 3%.
        /// </summary>
        private static ColumnDefinitionCollection Columns(params GridLength[] widths)
        {
            var columns = new ColumnDefinitionCollection();
            foreach (var width in widths)
                columns.Add(new ColumnDefinition { Width = width });
            return columns;
        }

        /// <summary>
        /// Wraps a collection from Rows in a Grid style setter; the page uses it for a 15/70/15
        /// star layout, giving the middle row 70% of the height, and for a single auto row.
        /// </summary>
        private static Style CreateRowDefinitionsStyle(params GridLength[] heights)
        {
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = Grid.RowDefinitionsProperty, Value = Rows(heights) });
            return style;
        }

        private static ImageSource SvgSource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        /// <summary>
        /// Binds the recognizer's Command to commandPath on the view's binding context; a null
        /// parameter stays unset, and the recognizer is returned so a caller can adjust it, as the
        /// title view does with NumberOfTapsRequired.
        /// </summary>
        private static TapGestureRecognizer AddTapCommand(View view, string commandPath, object commandParameter = null)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            if (commandParameter != null)
                tap.CommandParameter = commandParameter;
            view.GestureRecognizers.Add(tap);
            return tap;
        }

        /// <summary>
        /// Builds a trigger whose single setter applies while the value at path equals value, and
        /// is undone when it no longer does.
        /// </summary>
        private static DataTrigger CreateDataTrigger(Type targetType, string path, object value, BindableProperty property, object setterValue)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
            return trigger;
        }

        #endregion

        #region Private Methods

        #region Email list selection

        /// <summary>
        /// Clears the selection of the email list.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The selection event arguments.</param>
        #endregion
        #endregion
    }
}
