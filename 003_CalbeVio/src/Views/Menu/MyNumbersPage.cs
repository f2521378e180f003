/*
 * Builds, in code, the row template for a list of numbers: a ViewCell whose grid shows a number
 * and a nickname side by side, a forwarding number with an edit pencil, a configure icon and a
 * bottom separator. Styles, sizes and a converter come from FindResource, which searches the
 * entries of parentValues and then the application resources. The two tap gestures get their
 * commands through FindByName, which locates the element named myNumbersList, so each command
 * comes from that list's BindingContext while the tapped row's own item is passed as the
 * parameter. Any missing resource or name throws XamlParseException while the template is being
 * built.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CalbeVio.Views.Menu {
    public partial class MyNumbersPage : ContentPage {
        private sealed partial class gm {
            /// <summary>
            /// Builds a new view tree on every call and returns it as a ViewCell, so rows share no
            /// controls. Each FindResource or FindByName call can throw, which aborts the whole
            /// build.
            /// </summary>
            internal object LoadDataTemplate() {
                var viewCell = new ViewCell();

                var rootGrid = new Grid {
                    BackgroundColor = (Color)FindResource("White"),
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The 3/94/3 star columns leave a 3% gutter on each side, with the content in the
                // middle column. At a width of 400 that is 12, 376 and 12 units.
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                // The star row holds the content and the auto row holds the separator, which takes
                // only its own height.
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var contentGrid = new Grid {
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0
                };
                // A dynamic resource, unlike a one-time lookup, updates the height again if that
                // resource entry is replaced later.
                contentGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth40");
                Grid.SetColumn(contentGrid, 1);
                // The 50-star row is the only star row, so it takes all the height left after the
                // auto forwarding row. The value 50 matters only relative to other star rows.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The 47/6/47 split gives two equal columns with a narrow gap. For a width of 100
                // this is 47, 6 and 47.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });

                // CenterAndExpand centres the caption-and-value pair vertically within the top row
                // of the left column.
                var numberGrid = new Grid { VerticalOptions = LayoutOptions.CenterAndExpand };
                Grid.SetRow(numberGrid, 0);
                Grid.SetColumn(numberGrid, 0);
                numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var numberCaption = new Label {
                    Text = "Number",
                    TextColor = Color.FromRgb(173, 172, 172)
                };
                Grid.SetRow(numberCaption, 0);
                numberCaption.Style = (Style)FindResource("PopupLabel");
                numberGrid.Children.Add(numberCaption);

                var numberLabel = new Label();
                Grid.SetRow(numberLabel, 1);
                // The binding resolves against the cell's BindingContext, which is the row's item,
                // so the item must expose UsFormatNumber.
                numberLabel.SetBinding(Label.TextProperty, new Binding("UsFormatNumber"));
                numberLabel.Style = (Style)FindResource("PopupLabelBlack");
                numberGrid.Children.Add(numberLabel);
                contentGrid.Children.Add(numberGrid);

                var nicknameGrid = new Grid { VerticalOptions = LayoutOptions.CenterAndExpand };
                Grid.SetRow(nicknameGrid, 0);
                // Column 2 skips the 6-star gap column, so the nickname lines up on the right
                // half.
                Grid.SetColumn(nicknameGrid, 2);
                nicknameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                nicknameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nicknameCaption = new Label {
                    Text = "Nickname",
                    TextColor = Color.FromRgb(173, 172, 172)
                };
                Grid.SetRow(nicknameCaption, 0);
                nicknameCaption.Style = (Style)FindResource("PopupLabel");
                nicknameGrid.Children.Add(nicknameCaption);

                var nicknameLabel = new Label();
                Grid.SetRow(nicknameLabel, 1);
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("NickName"));
                // Together with tail truncation, a long nickname is cut with an ellipsis after its
                // second line instead of growing the row.
                nicknameLabel.MaxLines = 2;
                nicknameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nicknameLabel.Style = (Style)FindResource("PopupLabelBlack");
                nicknameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                nicknameGrid.Children.Add(nicknameLabel);
                contentGrid.Children.Add(nicknameGrid);

                var forwardingSectionGrid = new Grid { ColumnSpacing = 0 };
                Grid.SetRow(forwardingSectionGrid, 1);
                Grid.SetColumn(forwardingSectionGrid, 0);
                // Spanning all three columns and repeating the 47/6/47 split lines up the
                // forwarding number under the number and the configure icon under the nickname.
                Grid.SetColumnSpan(forwardingSectionGrid, 3);
                forwardingSectionGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth20");
                forwardingSectionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                forwardingSectionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                forwardingSectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });
                forwardingSectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                forwardingSectionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) });

                var forwardingCaption = new Label {
                    Text = "Forwarding Number",
                    TextColor = Color.FromRgb(173, 172, 172)
                };
                Grid.SetRow(forwardingCaption, 0);
                Grid.SetColumn(forwardingCaption, 0);
                forwardingCaption.Style = (Style)FindResource("PopupLabel");
                forwardingSectionGrid.Children.Add(forwardingCaption);

                var forwardingGrid = new Grid {
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(forwardingGrid, 1);
                Grid.SetColumn(forwardingGrid, 0);
                // Both IsEnabled and the opacity triggers below follow IsForwardingEnabled, so a
                // row that cannot forward looks dimmed.
                forwardingGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsForwardingEnabled"));
                forwardingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                forwardingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                forwardingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var openPickerTap = new TapGestureRecognizer();
                // The binding source is the named list rather than the row, so CmdOpenCustomPicker
                // is looked up on the list's BindingContext, not on the item.
                openPickerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdOpenCustomPicker", source: FindByName("myNumbersList")));
                // The path "." passes the row item itself, so the command knows which number was
                // tapped.
                openPickerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                forwardingGrid.GestureRecognizers.Add(openPickerTap);

                // The row is dimmed to half opacity when IsForwardingEnabled is false. The trigger
                // below sets it back to full opacity when the value is true.
                var disabledTrigger = new DataTrigger(typeof(Grid)) {
                    Binding = new Binding("IsForwardingEnabled"),
                    Value = "False"
                };
                disabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
                forwardingGrid.Triggers.Add(disabledTrigger);

                var enabledTrigger = new DataTrigger(typeof(Grid)) {
                    Binding = new Binding("IsForwardingEnabled"),
                    Value = "True"
                };
                enabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
                forwardingGrid.Triggers.Add(enabledTrigger);

                var forwardingLabel = new Label();
                // The displayed text is activePrivateNumber after it passes through the converter
                // stored under ValueConverterGroup.
                forwardingLabel.SetBinding(Label.TextProperty, new Binding("activePrivateNumber", converter: (IValueConverter)FindResource("ValueConverterGroup")));
                forwardingLabel.Style = (Style)FindResource("PopupLabelBlack");
                forwardingLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                forwardingGrid.Children.Add(forwardingLabel);

                // The label sits in the auto column. The pencil sits in the star column with
                // EndAndExpand, which pushes it to the right edge of the left half.
                var editImage = new SvgCachedImage {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    IsOpaque = true,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_edit_pencil.svg")
                };
                Grid.SetColumn(editImage, 1);
                // Margin and both dimensions come from dynamic resources, so the square icon
                // scales with the screen-width-based values.
                editImage.SetDynamicResource(View.MarginProperty, "DropdownMargin");
                editImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth3andHalf");
                editImage.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth3andHalf");
                editImage.Aspect = Aspect.AspectFit;
                forwardingGrid.Children.Add(editImage);
                forwardingSectionGrid.Children.Add(forwardingGrid);

                // The configure icon goes in row 1, column 2 of the forwarding section, beside the
                // forwarding picker.
                var configureImage = new SvgCachedImage();
                Grid.SetRow(configureImage, 1);
                Grid.SetColumn(configureImage, 2);
                configureImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth7");
                configureImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                configureImage.IsOpaque = true;
                configureImage.HorizontalOptions = LayoutOptions.StartAndExpand;
                configureImage.Scale = 1d;
                configureImage.Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_configure_enabled.svg");

                var configureTap = new TapGestureRecognizer();
                // Same pattern as the picker tap: ConfigureSelected is taken from the list's
                // BindingContext and receives the row item.
                configureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ConfigureSelected", source: FindByName("myNumbersList")));
                configureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                configureImage.GestureRecognizers.Add(configureTap);
                forwardingSectionGrid.Children.Add(configureImage);

                contentGrid.Children.Add(forwardingSectionGrid);
                rootGrid.Children.Add(contentGrid);

                var separator = new BoxView();
                // The separator spans all three root columns, including both gutters, so it runs
                // the full width of the cell below the content.
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 3);
                separator.Style = (Style)FindResource("SeperatorBoxView");
                rootGrid.Children.Add(separator);

                viewCell.View = rootGrid;
                return viewCell;
            }

            /// <summary>
            /// Returns the value for the first entry of parentValues that is a VisualElement with
            /// that key in its Resources. The order of parentValues therefore decides which
            /// definition wins when a key appears at several levels. It falls back to
            /// Application.Current.Resources, and throws if the key is found nowhere.
            /// </summary>
            object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Both Application.Current and its Resources are checked for null, so building a
                // row with no running application reaches the throw instead of a null dereference.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                throw new XamlParseException($"StaticResource not found for key {key}", new XmlLineInfo());
            }

            /// <summary>
            /// Entries that are not Elements are skipped. The first non-null match from an
            /// Element's name scope is returned, and the method throws when no entry resolves the
            /// name.
            /// </summary>
            object FindByName(string name) {
                foreach (var parent in parentValues) {
                    if (parent is Element element) {
                        var found = element.FindByName<object>(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new XamlParseException($"Can not find the object referenced by `{name}`", new XmlLineInfo());
            }
        }
    }
}
