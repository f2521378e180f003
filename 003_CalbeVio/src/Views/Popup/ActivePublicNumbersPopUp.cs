/*
 * The constructor picks a binding context by page name, then builds the whole view in code through
 * CreateContent. Bindings name only property paths, so either context must offer LstPublicNumbers
 * and CmdSelectedNumber. Each mode also needs its own paths: ForwardNumSearch, CmdAdd and
 * IsAddEnable, or IsListVisible. Exceptions while building are logged, not thrown; one raised
 * before the Content assignment leaves the popup empty.
 */
using System;
using System.Collections.ObjectModel;
using NLog;
using Rg.Plugins.Popup.Pages;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.Views.Popup
{
    /// <summary>
    /// The popup list of numbers to choose one from. "Settings" (the configure page's number switcher): the account's
    /// active numbers, through PublicNumbersPopupViewModel. "AddBraveto" (review of the numbers being added): the
    /// forwarding numbers of the add-a-number page's SearchNumberPageViewModel, with an entry to add another.
    /// Both lists show FormattedNumberNickName with a tick on IsChecked; a tap runs the context's CmdSelectedNumber.
    /// </summary>
    public class ActivePublicNumbersPopUp : PopupPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static, so it outlives the popup; the AddBraveto branch does not assign it, so it may
        /// still hold a model from an earlier popup.
        /// </summary>
        public static PublicNumbersPopupViewModel oPublicNumbersPopupViewModel;

        public ActivePublicNumbersPopUp(string pageName, ObservableCollection<VirtualNumberWithDetail> lstActiveNumbers)
        {
            try
            {
                CloseWhenBackgroundIsClicked = true;
                // Matches only the exact, case-sensitive string; any other name takes the else
                // branch and is passed on to the view model.
                bool addBraveto = pageName == "AddBraveto";
                if (addBraveto)
                {
                    // Reuses the existing search page view model, so lstActiveNumbers is ignored
                    // in this mode.
                    BindingContext = App.Instance.oSearchNumberPage.oSearchNumberPageViewModel;
                }
                else
                {
                    BindingContext = oPublicNumbersPopupViewModel = new PublicNumbersPopupViewModel(lstActiveNumbers, pageName);
                }
                Content = CreateContent(addBraveto);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private View CreateContent(bool addBraveto)
        {
            var title = new Label
            {
                Text = addBraveto ? "Select Forwarding Number" : "Select Number",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            title.SetDynamicResource(StyleProperty, "PopupLabelHeader");

            // Selection is off, so a choice is made only through each row's tap recognizer and no
            // row stays highlighted.
            var numbersList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            numbersList.SetBinding(ListView.ItemsSourceProperty, "LstPublicNumbers");
            numbersList.ItemTemplate = new DataTemplate(() =>
            {
                var tap = new TapGestureRecognizer();
                // The row's own context is the number item, so the command is read from the list's
                // context (the popup's) while "." passes the tapped item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdSelectedNumber", source: numbersList));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var number = new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.Black };
                number.SetBinding(Label.TextProperty, "FormattedNumberNickName");
                var tick = new Label { Text = "\u2713", TextColor = Color.Black, VerticalTextAlignment = TextAlignment.Center };
                tick.SetBinding(IsVisibleProperty, "IsChecked");
                Grid.SetColumn(tick, 1);

                var row = new Grid { Padding = new Thickness(10, 12) };
                // Shares of 8 and 2 give the number 80% of the row and the tick 20%.
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                row.Children.Add(number);
                row.Children.Add(tick);
                row.GestureRecognizers.Add(tap);
                return new ViewCell { View = row };
            });

            var layout = new StackLayout { Padding = new Thickness(20), BackgroundColor = Color.White, VerticalOptions = LayoutOptions.CenterAndExpand };
            layout.Children.Add(title);

            if (addBraveto)
            {
                // Telephone keyboard and a 10-character limit on the typed number.
                var forwardEntry = new Entry { Placeholder = "Forwarding number", Keyboard = Keyboard.Telephone, MaxLength = 10, HorizontalOptions = LayoutOptions.FillAndExpand };
                forwardEntry.SetBinding(Entry.TextProperty, "ForwardNumSearch");
                var addButton = new Button { Text = "Add" };
                addButton.SetBinding(Button.CommandProperty, "CmdAdd");
                addButton.SetBinding(IsEnabledProperty, "IsAddEnable");
                var addRow = new StackLayout { Orientation = StackOrientation.Horizontal };
                addRow.Children.Add(forwardEntry);
                addRow.Children.Add(addButton);
                layout.Children.Add(addRow);
            }
            else
            {
                var noNumbers = new Label { Text = "No Active Number Found", HorizontalOptions = LayoutOptions.CenterAndExpand };
                noNumbers.SetBinding(IsVisibleProperty, "IsListVisible");
                layout.Children.Add(noNumbers);
            }

            // Added last, so the list sits below the title and whichever extra row the mode added.
            layout.Children.Add(numbersList);
            return layout;
        }
    }
}
