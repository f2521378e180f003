/*
 * Builds, in code, the list cell for one notification email address. The cell holds a RoundedEntry
 * bound two-way to the row's Email, and two button groups that trade places on the row's EditEntry
 * flag: edit and delete while it is false, save and cancel while it is true. Each tap goes to a
 * command on the listEmails binding context. The edit, save and cancel taps pass the entry
 * control, and the delete tap passes the row item. Styles, converters and sizes are looked up by
 * key, in the page's resources first and then the application's. The constructor makes the view
 * model that serves as the page's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio;
using CalbeVio.Models;
using Acr.UserDialogs;
using CalbeVio.CustomControls;
using FFImageLoading.Svg.Forms;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallNotificationPage : KeyBoardOverlapPage
    {
        /// <summary>
        /// Refers to this page instance; it is assigned in the constructor.
        /// </summary>
        public ContentPage objSelf;
        /// <summary>
        /// The obj call notification view model
        /// </summary>
        public CallNotificationViewModel objCallNotificationViewModel;
        /// <summary>
        /// Initializes a new instance of the <see cref="CallNotificationPage"/> class.
        /// </summary>
        public CallNotificationPage()
        {
            // Runs first so the XAML-declared elements, including listEmails, exist before
            // anything binds to them.
            InitializeComponent();
            objSelf = this;
            // One view model per page, reachable both through this field and as the
            // BindingContext.
            this.BindingContext = objCallNotificationViewModel = new CallNotificationViewModel();
        }

        /// <summary>
        /// Builds the cell shown for each notification email address.
        /// </summary>
        private ViewCell LoadEmailTemplate()
        {
            var emailEntry = new RoundedEntry
            {
                Opacity = 0.6,
                Keyboard = Keyboard.Email,
                StyleId = "emailEntry"
            };
            emailEntry.SetValue(RoundedEntry.IsActionEntryProperty, true);
            emailEntry.SetBinding(Entry.TextProperty, new Binding("Email", BindingMode.TwoWay));
            emailEntry.SetDynamicResource(Entry.FontFamilyProperty, "RegularFont");
            emailEntry.SetDynamicResource(Entry.FontSizeProperty, "MediumFontSize");
            // The inverse converter makes the field read-only whenever EditEntry is false, so
            // typing is only possible in edit mode.
            emailEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("EditEntry", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            // At rest the entry sits at 0.6 opacity. While EditEntry is true this trigger raises
            // it to 1, and Forms restores 0.6 when the flag goes back to false.
            var entryTrigger = new DataTrigger(typeof(RoundedEntry)) { Binding = new Binding("EditEntry"), Value = true };
            entryTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            emailEntry.Triggers.Add(entryTrigger);

            var entryGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // Column 0 of rowGrid has star width, so the text field takes whatever the action
            // buttons in column 1 leave over.
            Grid.SetColumn(entryGrid, 0);
            entryGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth11");
            entryGrid.Children.Add(emailEntry);

            // Edit and delete buttons, shown while the address is not being edited
            var actionGrid = new Grid
            {
                ColumnSpacing = 0,
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetColumn(actionGrid, 1);
            // This group and editGrid both sit in column 1 with opposite visibility bindings on
            // EditEntry, so only one of them shows at a time.
            actionGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("EditEntry", BindingMode.TwoWay, (IValueConverter)FindResource("InverseBoolConverter")));
            // When the row's EnableEditOption is false, the edit and delete icons are dimmed to
            // 0.6 opacity.
            var actionTrigger = new DataTrigger(typeof(Grid)) { Binding = new Binding("EnableEditOption"), Value = false };
            actionTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.6 });
            actionGrid.Triggers.Add(actionTrigger);

            var editImage = CreateActionImage("resource://CalbeVio.Resource.ic_dragdropedit.svg", 0);
            // The edit command receives the RoundedEntry control itself, not the row's data item.
            var editTap = new TapGestureRecognizer { CommandParameter = emailEntry };
            // With listEmails as the source, the path resolves against the list's binding context,
            // not the cell's, which is the row item.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdEditTapped", source: listEmails));
            editImage.GestureRecognizers.Add(editTap);
            actionGrid.Children.Add(editImage);

            var deleteImage = CreateActionImage("resource://CalbeVio.Resource.ic_dragdropdelete.svg", 1);
            var deleteTap = new TapGestureRecognizer();
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdEmailDeleteTapped", source: listEmails));
            // The binding "." passes the row's own data item to the delete command, unlike the
            // entry passed by edit, save and cancel.
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteImage.GestureRecognizers.Add(deleteTap);
            actionGrid.Children.Add(deleteImage);

            // Save and cancel buttons, shown while the address is being edited
            var editGrid = new Grid
            {
                ColumnSpacing = 0,
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetColumn(editGrid, 1);
            editGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("EditEntry", BindingMode.TwoWay));

            var saveImage = CreateActionImage("resource://CalbeVio.Resource.ic_emailsaveicon.svg", 0);
            var saveTap = new TapGestureRecognizer { CommandParameter = emailEntry };
            saveTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdSaveTapped", source: listEmails));
            saveImage.GestureRecognizers.Add(saveTap);
            editGrid.Children.Add(saveImage);

            var cancelImage = CreateActionImage("resource://CalbeVio.Resource.ic_dragdropcancel.svg", 1);
            var cancelTap = new TapGestureRecognizer { CommandParameter = emailEntry };
            cancelTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdCancelTapped", source: listEmails));
            cancelImage.GestureRecognizers.Add(cancelTap);
            editGrid.Children.Add(cancelImage);

            var rowGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            rowGrid.SetDynamicResource(View.MarginProperty, "Thickness0002Width");
            rowGrid.Children.Add(entryGrid);
            rowGrid.Children.Add(actionGrid);
            rowGrid.Children.Add(editGrid);

            // Row selection is turned off through the ExtendedViewCell property.
            var cell = new ExtendedViewCell();
            cell.SetValue(ExtendedViewCell.IsSelectionEnabledProperty, false);
            cell.View = new ContentView { Content = rowGrid };
            return cell;
        }

        private SvgCachedImage CreateActionImage(string source, int column)
        {
            var image = new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source),
                Style = (Style)FindResource("EmailActionButton")
            };
            // The column index (0 or 1) places the icon in one of the two auto-width columns of
            // its button group.
            Grid.SetColumn(image, column);
            return image;
        }

        private object FindResource(string key)
        {
            // The page's dictionary is checked first, so a key defined there overrides an
            // application resource with the same name; otherwise the application dictionary is
            // used.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
