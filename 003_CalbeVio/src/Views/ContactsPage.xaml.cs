/*
 * Code-behind for a contacts list page that filters grouped contacts by search text and tracks
 * swipe rows as they start and end. The constructor creates a ContactsPageViewModel, which is both
 * the binding context and the source of the full grouped list. Search handling builds a filtered
 * copy of those groups and swaps the list's ItemsSource, or restores the view model's list when
 * the text is blank. Swipe handlers share the swipeViews list: they close and drop tracked rows,
 * toggle list scrolling, and briefly disable list taps once nothing is tracked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmHelpers;
using NLog;
using Plugin.ContactService.Shared;
using CalbeVio.CustomControls;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsPage : ContentPage, IView
    {
        /// <summary>
        /// Holds the swipe rows currently tracked by the swipe handlers; the setter raises a change
        /// notification only when the new value differs.
        /// </summary>
        public List<SwipeView> swipeViews
        {
            get => _swipeViews;
            set
            {
                if (Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged();
            }
        }

        private List<SwipeView> _swipeViews;

        public ContactsPageViewModel oContactsPageViewModel;
        public ContactsDetailPage oContactsDetailPage;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ContactsPage()
        {
            try
            {
                InitializeComponent();
                // The same instance serves as binding context and as the source for searching,
                // swipe resets and taps.
                BindingContext = oContactsPageViewModel =
                    new ContactsPageViewModel(Navigation, this);
                swipeViews = new List<SwipeView>();
            }
            catch (Exception e)
            {
                // A failure here is only logged, so the page keeps whatever fields were set before
                // the exception.
                Logger.Error(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // The number picker is shown only while the dashboard's current tab has the title
                // "Contacts".
                if (Equals(App.Instance.oHomeDashBoard.CurrentPage.Title, "Contacts"))
                    App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Open swipes are reset only when the page disappears because another tab became
                // current.
                if (!Equals(App.Instance.oHomeDashBoard.CurrentPage.Title, "Contacts"))
                    oContactsPageViewModel.AmendSwipe();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            base.OnDisappearing();
        }

        protected override void OnParentSet()
        {
            try
            {
                // A null Parent means the page was detached, so the view model is told to stop
                // listening.
                if (Parent == null)
                    oContactsPageViewModel.Listen(false);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            base.OnParentSet();
        }

        public async Task Clear()
        {
            if (sbSearchContacts != null)
            {
                // The handler ignores its sender, so it is called directly with empty text to
                // restore the full list before the bar itself is cleared.
                SearchBar_OnTextChanged(null,
                    new TextChangedEventArgs(null, string.Empty));
                sbSearchContacts.Text = string.Empty;
            }
        }

        /// <summary>
        /// Non-blank text builds new groups holding only matching contacts; blank text shows the
        /// view model's full list again.
        /// </summary>
        public async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var ItemsGroupedNew =
                new ObservableCollection<Grouping<string, Contact>>();

            Grouping<string, Contact> oGroupingNew = null;
            var isAdded = false;
            try
            {
                oContactsPageViewModel.AmendSwipe();
                // Yields once so the swipe reset can be processed before filtering starts.
                await Task.Yield();

                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    foreach (var oGrouping in oContactsPageViewModel.ItemsGrouped)
                    {
                        isAdded = false;
                        foreach (var oContact in oGrouping)
                        {
                            var sSearchString =
                                AppConstants.FormatText(e.NewTextValue.ToLower());
                            // A contact matches when its name contains the text
                            // case-insensitively, or its number contains either the formatted
                            // search string or the lowercased raw text.
                            if (oContact.Name.ToLower().Contains(e.NewTextValue.ToLower())
                                || oContact.Number.Contains(sSearchString)
                                || oContact.Number.Contains(e.NewTextValue.ToLower()))
                            {
                                if (!isAdded)
                                {
                                    // On a group's first match, a new grouping with the same key
                                    // is created and emptied, so it ends up holding only the
                                    // matching contacts.
                                    oGroupingNew =
                                        new Grouping<string, Contact>(oGrouping.Key,
                                            oGrouping);
                                    oGroupingNew.Clear();
                                }

                                oGroupingNew.Add(oContact);
                                // The Contains check adds each new grouping to the result only
                                // once, even though every match in the group passes through here.
                                if (!ItemsGroupedNew.Contains(oGroupingNew))
                                    ItemsGroupedNew.Add(oGroupingNew);
                                isAdded = true;
                            }
                        }
                    }

                    // With no matches, the list is emptied and the no-records indicator is shown.
                    if (ItemsGroupedNew.Count == 0)
                    {
                        lvContacts.ItemsSource = null;
                        isRecordsVisible.IsVisible = true;
                    }
                    else
                    {
                        lvContacts.ItemsSource = ItemsGroupedNew;
                        isRecordsVisible.IsVisible = false;
                    }
                }
                else
                {
                    lvContacts.ItemsSource = oContactsPageViewModel.ItemsGrouped;
                    // Visibility of the empty indicator follows the view model's own flag for the
                    // unfiltered list.
                    isRecordsVisible.IsVisible = oContactsPageViewModel.IsRecordsVisible;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void TappedClear(object sender, EventArgs e)
        {
            try
            {
                sbSearchContacts.Text = "";
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void TbiReloadContacts_Clicked(object sender, EventArgs e)
        {
            try
            {
                sbSearchContacts.Unfocus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// When swiping is enabled, closing a swipe closes and drops tracked rows, opening trims
        /// them, and scrolling is turned back on.
        /// </summary>
        private void Contacts_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                if (App.Instance.oContactsPage.oContactsPageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    if (e.IsOpen)
                    {
                        // Example: two tracked rows, iCount 2; at i = 0 the first row is closed
                        // and removed, and at i = 1 the test 1 < 1 fails, so one row stays
                        // tracked.
                        var iCount = swipeViews.Count;
                        if (swipeViews.Count > 1)
                            for (var i = 0; i < iCount; i++)
                                if (i < iCount - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                    }
                    else
                    {
                        // Each pass closes the row at index i and removes it from the list.
                        var iCountItems = swipeViews.Count;
                        for (var i = 0; i < iCountItems; i++)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }

                    lvContacts.ScrollEnabled = true;
                }
                else
                {
                    var count = swipeViews.Count;
                    // With swiping disabled, tracked rows are trimmed only when the swipe ended
                    // open.
                    if (count > 0 && e.IsOpen)
                    {
                        for (var i = 0; i < count; i++)
                            if (i < count - 1)
                            {
                                swipeViews[i].Close();
                                swipeViews.Remove(swipeViews[i]);
                            }
                    }
                }

                // With no rows tracked, list taps are disabled, and EnableTap is scheduled on a
                // zero-second timer instead of being called directly.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel
                            .DisableListTap =
                        true;
                    Device.StartTimer(TimeSpan.FromSeconds(0),
                        App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel
                            .EnableTap);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Scrolling is turned back on even when swipe handling fails.
                lvContacts.ScrollEnabled = true;
            }
        }

        /// <summary>
        /// Tracks the row being swiped, closing the other tracked rows first.
        /// </summary>
        private void Contacts_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                var oSwipeView = sender as SwipeView;
                var iCount = swipeViews.Count;
                // Example: tracked list [a] and sender b; a differs from b, so it is closed and
                // removed, the list becomes empty, and b is added.
                if (swipeViews.Count > 0)
                {
                    for (var i = 0; i < iCount; i++)
                        if (!oSwipeView.Equals(swipeViews[i]))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }

                    if (swipeViews.Count == 0)
                        swipeViews.Add(oSwipeView);
                }
                else
                {
                    swipeViews.Add(oSwipeView);
                }

                // Scrolling is locked during a swipe only when the view model allows swiping.
                if (App.Instance.oContactsPage.oContactsPageViewModel.IsSwipeEnabled)
                    lvContacts.ScrollEnabled = false;

                // If more than one row is still tracked, the rows at indexes below the last count
                // are closed and removed.
                if (swipeViews.Count > 1)
                {
                    var iCountItems = swipeViews.Count;
                    for (var i = 0; i < iCountItems; i++)
                        if (i < iCountItems - 1)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                }

                Console.WriteLine("SwipeView_SwipeStarted 2");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                lvContacts.ScrollEnabled = false;
            }
        }

        private void lvContacts_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Returns early on a null selection because the selection is reset to null below,
                // which raises this event again.
                if (e.SelectedItem == null) return;
                oContactsPageViewModel.ContactsTapped(e.SelectedItem as Contact);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
