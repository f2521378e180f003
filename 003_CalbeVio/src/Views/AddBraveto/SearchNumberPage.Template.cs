/*
 * Builds the cell template for the flowlstview flow list. Each cell is a rounded button that shows
 * its item's formattedNumber and swaps its colours according to the item's IsSelected. A tap runs
 * the list's view-model command with the item as the parameter. Fixed values are read once per
 * cell through FindStaticResource, while sizes and margins are dynamic resources, so they follow
 * later changes to those resources.
 */
using DLToolkit.Forms.Controls;
using System.Collections.Generic;
using Xamarin.Forms;
using CalbeVio.CustomControls;

namespace CalbeVio.Views.AddBraveto
{
    public partial class SearchNumberPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each cell created, so every cell gets its own button
        /// and its own triggers.
        /// </summary>
        private void CreateFlowColumnTemplate()
        {
            flowlstview.FlowColumnTemplate = new DataTemplate(() =>
            {
                var roundedlabel = new RoundedCornerButton()
                {
                    StyleId = "roundedlabel",

                    Padding = new Thickness(0),

                    HorizontalOptions = LayoutOptions.CenterAndExpand,

                    VerticalOptions = LayoutOptions.CenterAndExpand,

                    TextColor = Color.Black,

                    FontFamily = (string)FindStaticResource("MediumFont"),

                    BorderColor = Color.FromHex("004C84"),

                    CurvedCornerRadius = new OnPlatform<double>
                    {
                        Platforms =
                        {
                            new On { Platform = new List<string> { "Android" }, Value = 12d },
                            new On { Platform = new List<string> { "iOS" }, Value = 6d }
                        }
                    },

                    Triggers =
                    {
                        new DataTrigger(typeof(RoundedCornerButton))
                        {
                            // The two triggers cover both IsSelected values. False gives a white
                            // background with black text, and true gives a 004C84 background with
                            // white text.
                            Binding = new Binding("IsSelected"),
                            Value = "False",
                            Setters = {
                            new Setter { Property = RoundedCornerButton.CurvedBackgroundColorProperty, Value = Color.White },
                            new Setter { Property = RoundedCornerButton.TextColorProperty, Value = Color.Black }
                            }
                        },

                        new DataTrigger(typeof(RoundedCornerButton))
                        {
                            Binding = new Binding("IsSelected"),
                            Value = "True",
                            Setters = {
                            new Setter { Property = RoundedCornerButton.CurvedBackgroundColorProperty, Value = Color.FromHex("004C84") },
                            new Setter { Property = RoundedCornerButton.TextColorProperty, Value = Color.White }
                            }
                        }
                    }
                };

                // A cell's binding context is its item, so the command is reached through the
                // list's own BindingContext. The "." binding below passes the whole item as the
                // parameter.
                roundedlabel.SetBinding(Button.CommandProperty, new Binding("BindingContext.PublicNumberSelectedCommand", source: flowlstview));

                roundedlabel.SetBinding(Button.CommandParameterProperty, new Binding("."));

                roundedlabel.SetBinding(Button.TextProperty, new Binding("formattedNumber"));

                // SetDynamicResource ties these values to resource keys, so the button updates if
                // a resource value is replaced later.
                roundedlabel.SetDynamicResource(Button.FontSizeProperty, "SecondaryLargeFontSize");

                roundedlabel.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth11");

                roundedlabel.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth42");

                roundedlabel.SetDynamicResource(View.MarginProperty, "Thickness0101");

                return roundedlabel;
            });
        }

        /// <summary>
        /// Checks the page's own resources first and then the application's resources. The
        /// application indexer throws when the key is in neither.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
