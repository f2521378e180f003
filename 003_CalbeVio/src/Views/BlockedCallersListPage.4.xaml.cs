/*
 * Builds the row view for the blocked-callers list in code: each call to LoadDataTemplate creates
 * a new ViewCell whose controls bind to the row item's number, accountBlock, description and
 * treatmentName. The column widths and the edit and delete commands bind instead to the
 * BindingContext of the element named myBlockedCallersList, which is found through parentValues.
 * Styles are looked up the same way, falling back to application resources. Sizes come from
 * dynamic resources, so they follow whatever values those keys hold at run time.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class BlockedCallersListPage : ContentPage
    {
        private sealed partial class bq
        {
            /// <summary>
            /// Returns a fully built ViewCell as object, so each realized row gets its own control
            /// tree; no control is shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // One opaque color, used for all four caption labels so they read apart from the
                // bound values beneath them.
                var captionColor = new Color(0.6784313917160034, 0.6745098233222961, 0.6745098233222961, 1.0);
                // Resolved once per cell and used as the explicit Source for every binding that
                // must read from the list's context rather than from the row item.
                var blockedCallersList = FindBlockedCallersList();

                var cell = new ViewCell();

                // Row 0 holds the content and row 1 the separator; both rows size to their
                // content.
                var rootGrid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0.0,
                    ColumnSpacing = 0.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A 3:94:3 star split; the content spans all three columns, but the separator sits
                // only in the middle one, so it is inset. With a 400-unit width and zero spacing,
                // that gives 12, 376 and 12.
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

                // Laid out as seven auto rows alternating spacer and content (spacers in 0, 2, 4,
                // 6; content in 1, 3, 5), and five columns: outer margins, two value columns and a
                // gap.
                var contentGrid = new Grid
                {
                    RowSpacing = 0.0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0.0
                };
                Grid.SetColumn(contentGrid, 0);
                Grid.SetColumnSpan(contentGrid, 3);
                Grid.SetRow(contentGrid, 0);
                // Seven rows are needed because the children below use row indexes 0 to 6.
                for (int row = 0; row < 7; row++)
                {
                    contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                // The fixed star columns (5.5, 5, 5.5) take whatever width the two bound item
                // columns leave.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.5, GridUnitType.Star) });
                var firstItemsColumn = new ColumnDefinition();
                // Both value columns read the same BlkClrItemsColumnWidth, so the left and right
                // fields always stay equal in width.
                firstItemsColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("BindingContext.BlkClrItemsColumnWidth", source: blockedCallersList));
                contentGrid.ColumnDefinitions.Add(firstItemsColumn);
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                var secondItemsColumn = new ColumnDefinition();
                secondItemsColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("BindingContext.BlkClrItemsColumnWidth", source: blockedCallersList));
                contentGrid.ColumnDefinitions.Add(secondItemsColumn);
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.5, GridUnitType.Star) });

                // The spacers set only a height, so each auto row takes exactly that height; they
                // default to column 0.
                foreach (int spacerRow in new[] { 0, 2, 4, 6 })
                {
                    var spacer = new Grid();
                    Grid.SetRow(spacer, spacerRow);
                    spacer.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth2");
                    contentGrid.Children.Add(spacer);
                }

                // The edit and delete icons are placed in row 1, starting at the second value
                // column and spanning into the right margin, so they line up above the right-hand
                // fields.
                var actionsGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                Grid.SetRow(actionsGrid, 1);
                Grid.SetColumn(actionsGrid, 3);
                Grid.SetColumnSpan(actionsGrid, 2);
                actionsGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth10");
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The image and the transparent button share one grid cell, so the button lies
                // over the icon and takes the tap while the icon shows through.
                var editGrid = new Grid();
                Grid.SetColumn(editGrid, 0);
                var editImage = new SvgCachedImage
                {
                    IsOpaque = true,
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Scale = 1.0
                };
                Grid.SetColumn(editImage, 0);
                editImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_edit_label.svg"));
                editImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth7");
                editGrid.Children.Add(editImage);
                // The button is transparent and its width comes from a dynamic resource, so the
                // tappable area can be wider than the icon's height-driven size.
                var editButton = new Button { BackgroundColor = Color.Transparent };
                editButton.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth15");
                // The command lives on the list's context, not on the row item, so one command
                // serves all rows.
                editButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CmdEditBlocked", source: blockedCallersList));
                // The "." path passes the row's own item as the parameter, which tells the command
                // which entry was tapped.
                editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                editGrid.Children.Add(editButton);
                actionsGrid.Children.Add(editGrid);

                // This mirrors the edit group in the next column, with the delete icon and
                // CmdDeleteBlocked.
                var deleteGrid = new Grid();
                Grid.SetColumn(deleteGrid, 1);
                var deleteImage = new SvgCachedImage
                {
                    IsOpaque = true,
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Scale = 1.0
                };
                Grid.SetColumn(deleteImage, 0);
                deleteImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_delete_label.svg"));
                deleteImage.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth7");
                deleteGrid.Children.Add(deleteImage);
                var deleteButton = new Button { BackgroundColor = Color.Transparent };
                deleteButton.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth15");
                deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CmdDeleteBlocked", source: blockedCallersList));
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                deleteGrid.Children.Add(deleteButton);
                actionsGrid.Children.Add(deleteGrid);
                contentGrid.Children.Add(actionsGrid);

                // The two fields in row 3 share a fixed height from a dynamic resource, while the
                // row-5 fields size to their text.
                var numberGrid = new Grid();
                Grid.SetRow(numberGrid, 3);
                Grid.SetColumn(numberGrid, 1);
                numberGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth15");
                numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                numberGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Each field is a caption over a value; the caption text is fixed and only the
                // value label is bound.
                var numberCaption = new Label { Text = "Blocked Number", TextColor = captionColor, Style = FindStyle("PopupLabel") };
                Grid.SetRow(numberCaption, 0);
                numberGrid.Children.Add(numberCaption);
                // Number and account values use PopupLabelBlack, while description and treatment
                // values use PopupLabel, the same style as their captions.
                var numberValue = new Label { Style = FindStyle("PopupLabelBlack") };
                Grid.SetRow(numberValue, 1);
                numberValue.SetBinding(Label.TextProperty, new Binding("number"));
                numberGrid.Children.Add(numberValue);
                contentGrid.Children.Add(numberGrid);

                var accountBlockGrid = new Grid();
                Grid.SetRow(accountBlockGrid, 3);
                Grid.SetColumn(accountBlockGrid, 3);
                accountBlockGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth15");
                accountBlockGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                accountBlockGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var accountBlockCaption = new Label { Text = "Account Block", TextColor = captionColor, Style = FindStyle("PopupLabel") };
                Grid.SetRow(accountBlockCaption, 0);
                accountBlockGrid.Children.Add(accountBlockCaption);
                var accountBlockValue = new Label { Style = FindStyle("PopupLabelBlack") };
                accountBlockValue.SetBinding(Label.TextProperty, new Binding("accountBlock"));
                Grid.SetRow(accountBlockValue, 1);
                accountBlockGrid.Children.Add(accountBlockValue);
                contentGrid.Children.Add(accountBlockGrid);

                var descriptionGrid = new Grid();
                Grid.SetRow(descriptionGrid, 5);
                Grid.SetColumn(descriptionGrid, 1);
                descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                descriptionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var descriptionCaption = new Label { Text = "Description", TextColor = captionColor, Style = FindStyle("PopupLabel") };
                Grid.SetRow(descriptionCaption, 0);
                descriptionGrid.Children.Add(descriptionCaption);
                // The description sits in the left value column of row 5, under the blocked
                // number.
                var descriptionValue = new Label { Style = FindStyle("PopupLabel") };
                Grid.SetRow(descriptionValue, 1);
                descriptionValue.SetBinding(Label.TextProperty, new Binding("description"));
                descriptionGrid.Children.Add(descriptionValue);
                contentGrid.Children.Add(descriptionGrid);

                var treatmentGrid = new Grid { ColumnSpacing = 0.0 };
                Grid.SetRow(treatmentGrid, 5);
                Grid.SetColumn(treatmentGrid, 3);
                treatmentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                treatmentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var treatmentCaption = new Label { Text = "Treatment", TextColor = captionColor, Style = FindStyle("PopupLabel") };
                Grid.SetRow(treatmentCaption, 0);
                treatmentGrid.Children.Add(treatmentCaption);
                // The treatment sits in the right value column, under the account block; its
                // binding path is treatmentName.
                var treatmentValue = new Label { Style = FindStyle("PopupLabel") };
                Grid.SetRow(treatmentValue, 1);
                treatmentValue.SetBinding(Label.TextProperty, new Binding("treatmentName"));
                treatmentGrid.Children.Add(treatmentValue);
                contentGrid.Children.Add(treatmentGrid);

                // The content is added before the separator, but they sit in different rows, so
                // they never overlap.
                rootGrid.Children.Add(contentGrid);

                // The style key is spelled as it is defined in the resources and must match
                // exactly.
                var separator = new BoxView { Style = FindStyle("SeperatorBoxView") };
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 1);
                rootGrid.Children.Add(separator);

                // The whole grid becomes the cell's view; the cell's BindingContext is the row
                // item that the relative bindings above read from.
                cell.View = rootGrid;
                return cell;
            }

            /// <summary>
            /// Returns the first BlockedCallersListPage found in parentValues, looked up for the
            /// element named myBlockedCallersList. Returns null when no such page is in
            /// parentValues.
            /// </summary>
            private object FindBlockedCallersList()
            {
                foreach (var value in parentValues)
                {
                    if (value is BlockedCallersListPage page)
                    {
                        // FindByName searches the page's name scope, so the list must be named
                        // myBlockedCallersList there.
                        return page.FindByName<object>("myBlockedCallersList");
                    }
                }
                return null;
            }

            /// <summary>
            /// Walks parentValues in order, and the first VisualElement whose own Resources contain
            /// the key wins.
            /// </summary>
            private Style FindStyle(string key)
            {
                foreach (var value in parentValues)
                {
                    // When the matching resource is not a Style, the as cast yields null and the
                    // search stops; it does not go on to later elements or the application.
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                    {
                        return resource as Style;
                    }
                }
                // This is reached only when no element in parentValues defines the key. It uses
                // the indexer rather than TryGetValue.
                return Application.Current.Resources[key] as Style;
            }
        }
    }
}
