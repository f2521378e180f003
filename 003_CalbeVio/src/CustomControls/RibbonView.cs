/*
 * Builds a tab strip as a grid of equal columns, one StackLayout per item, and rebuilds it whole
 * whenever the items, the selected index, the image size or either colour changes. Each tab takes
 * its item as BindingContext, so its icon and title bind to that item's Icon, UnSelectedIcon and
 * Title. Taps do not change the selection here. They only send the tab's index to ItemSelected,
 * and the underlined tab moves only when SelectedItemIndex is set again, for example by the bound
 * view model.
 */
using System.Collections;
using System.Windows.Input;
using CalbeVio.CustomControls.Bindables;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace CalbeVio.CustomControls
{
    /// <summary>
    /// A row of tabs, one for each item of ItemsSource, showing the item's Title under its icon:
    /// Icon on the tab at SelectedItemIndex, UnSelectedIcon on the others, each ImageSize wide and
    /// high. The selected tab is also underlined in BarColor. Tapping a tab runs ItemSelected with
    /// the tab's index; the tab changes when the bound SelectedItemIndex does.
    /// </summary>
    public class RibbonView : ContentView
    {
        /// <summary>
        /// Only a new value for this property rebuilds the tabs. Adding to or removing from the
        /// same collection does not, because no collection change is watched.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            Bindable.Create<RibbonView, IEnumerable>(nameof(ItemsSource), null, OnRibbonChanged);

        /// <summary>
        /// An index outside 0 to count minus 1, such as -1, leaves every tab unselected: all of
        /// them show UnSelectedIcon and no bar.
        /// </summary>
        public static readonly BindableProperty SelectedItemIndexProperty =
            Bindable.Create<RibbonView, int>(nameof(SelectedItemIndex), 0, OnRibbonChanged);

        /// <summary>
        /// Has no change callback, so swapping the command needs no rebuild; each tab reads
        /// ItemSelected when it is tapped.
        /// </summary>
        public static readonly BindableProperty ItemSelectedProperty =
            Bindable.Create<RibbonView, ICommand>(nameof(ItemSelected), null);

        /// <summary>
        /// The default -1 is passed on as the icon's width and height request, which Xamarin.Forms
        /// reads as no request, so the image keeps its own size.
        /// </summary>
        public static readonly BindableProperty ImageSizeProperty =
            Bindable.Create<RibbonView, double>(nameof(ImageSize), -1.0, OnRibbonChanged);

        public static readonly BindableProperty TextColorProperty =
            Bindable.Create<RibbonView, Color>(nameof(TextColor), Color.Default, OnRibbonChanged);

        public static readonly BindableProperty BarColorProperty =
            Bindable.Create<RibbonView, Color>(nameof(BarColor), Color.Default, OnRibbonChanged);

        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public int SelectedItemIndex
        {
            get
            {
                return (int)GetValue(SelectedItemIndexProperty);
            }
            set
            {
                SetValue(SelectedItemIndexProperty, value);
            }
        }

        public ICommand ItemSelected
        {
            get
            {
                return (ICommand)GetValue(ItemSelectedProperty);
            }
            set
            {
                SetValue(ItemSelectedProperty, value);
            }
        }

        public double ImageSize
        {
            get
            {
                return (double)GetValue(ImageSizeProperty);
            }
            set
            {
                SetValue(ImageSizeProperty, value);
            }
        }

        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public Color BarColor
        {
            get
            {
                return (Color)GetValue(BarColorProperty);
            }
            set
            {
                SetValue(BarColorProperty, value);
            }
        }

        /// <summary>
        /// Runs for each of the five properties wired to it, so XAML that sets several of them
        /// builds the tabs once per changed value.
        /// </summary>
        private static void OnRibbonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RibbonView)bindable).BuildTabs();
        }

        /// <summary>
        /// Lays the tabs out again from the current items, selection, sizes and colours.
        /// </summary>
        private void BuildTabs()
        {
            var tabsGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };

            // index both counts the items and picks each tab's grid column. With a null
            // ItemsSource the grid stays empty and the ribbon shows nothing.
            int index = 0;
            if (ItemsSource != null)
            {
                foreach (object item in ItemsSource)
                {
                    bool isSelected = index == SelectedItemIndex;
                    // The command gets the index as an int, which the view models read back with
                    // Convert.ToInt32(obj.ToString()).
                    int tabIndex = index;

                    var icon = new SvgCachedImage
                    {
                        HeightRequest = ImageSize,
                        WidthRequest = ImageSize,
                        HorizontalOptions = LayoutOptions.Center
                    };
                    // The path is fixed when the tab is built, which is why a change of
                    // SelectedItemIndex must rebuild the tabs rather than restyle them.
                    icon.SetBinding(CachedImage.SourceProperty, isSelected ? "Icon" : "UnSelectedIcon");

                    var title = new Label
                    {
                        TextColor = TextColor,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    title.SetBinding(Label.TextProperty, "Title");

                    var bar = new BoxView
                    {
                        Color = BarColor,
                        HeightRequest = 2,
                        IsVisible = isSelected
                    };

                    var tab = new StackLayout
                    {
                        BindingContext = item,
                        Spacing = 2,
                        Children = { icon, title, bar }
                    };
                    // The lambda captures tabIndex, not index: index belongs to the whole loop and
                    // is 3 after three items, so every tab would send 3.
                    tab.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = new Command(() => ItemSelected?.Execute(tabIndex))
                    });

                    // Star width splits the ribbon evenly; with four items each tab gets a quarter
                    // of the width.
                    tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    Grid.SetColumn(tab, index);
                    tabsGrid.Children.Add(tab);
                    index++;
                }
            }

            // Replacing Content drops the previous tabs along with their gestures and bindings.
            Content = tabsGrid;
        }
    }
}
