/*
 * Code-behind for a page where the user picks a contact as the destination of a new message. The
 * constructor binds a view model and starts loading contacts in the background. The selection
 * handler stores the chosen contact on the view model, and the tap handler reads it. A contact
 * with one number fills the new-message page directly; a contact with several numbers opens an
 * address-book page. Search text filters the view model's grouped contacts by name into a new
 * grouped list bound to the list view, and clearing the text restores the full set.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using FFImageLoading.Forms;

using MvvmHelpers;


using Plugin.ContactService.Shared;

using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Settings;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactsChoosePage : ContentPage, IView
    {
        public ContactsChoosePageViewModel oContactsChoosePageViewModel;
        public ContactsAddressBookPage oContactsAddressBookPage;
        public NavigationPage oContactChoosePhoneNavPage;
        /// <summary>
        /// Handle to the background contact load started in the constructor. Load errors are logged
        /// inside it, so they do not fault the task.
        /// </summary>
        public Task ContactTask;


        public ContactsChoosePage()
        {
            try
            {
                InitializeComponent();
                BindingContext = oContactsChoosePageViewModel = new ContactsChoosePageViewModel(this);
                // Task.Run moves the load off the UI thread, and the constructor returns without
                // waiting for it.
                ContactTask = Task.Run(async () =>
                {
                    try
                    {
                        // The load is skipped unless contacts are enabled in settings and the
                        // contacts permission is Granted.
                        if (AppSettingsPageViewModel.useContacts &&
                            DevicePermissions.oPermissionContacts == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            await oContactsChoosePageViewModel.RefreshData();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Returns an already completed task and resets nothing.
        /// </summary>
        public Task Clear()
        {
            return Task.CompletedTask;
        }

        protected override void OnAppearing()
        {
            try
            {
                // The dashboard's public number picker is hidden while this page is shown.
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
                // On Android, the window resizes for the soft keyboard rather than panning.
                Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>()
                    .UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            base.OnAppearing();
        }


        private async void lvContacts_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // This relies on the selection handler having already stored the tapped contact in
                // oContact.
                if (oContactsChoosePageViewModel.oContact.Numbers.Count == 1)
                {
                    // oContactActive is cleared before DestinationNumber changes and assigned
                    // again afterwards; keep this order.
                    App.Instance.oNewMessagePage.oContactActive = null;
                    // Shows the contact's name, falling back to its number when the name is null
                    // or empty.
                    App.Instance.oNewMessagePage.oNewMessagePageViewModel.DestinationNumber = !string.IsNullOrEmpty(oContactsChoosePageViewModel.oContact.Name) ? oContactsChoosePageViewModel.oContact.Name : oContactsChoosePageViewModel.oContact.Number;
                    App.Instance.oNewMessagePage.oContactActive = oContactsChoosePageViewModel.oContact;
                    await Navigation.PopAsync(AppSettings.Animations);
                    // The active phone is set only after the pop animation completes, and it is
                    // always the contact's single number.
                    App.Instance.oNewMessagePage.oPhoneActive = oContactsChoosePageViewModel.oContact.Numbers[0];
                }
                else
                {
                    // A null item returns early here, which also leaves the list's selection in
                    // place.
                    if (e.Item == null)
                    {
                        return;
                    }

                    oContactsAddressBookPage = new ContactsAddressBookPage(oContactsChoosePageViewModel.oContact);
                    // The address-book data is loaded before the push, so the page opens already
                    // populated.
                    await oContactsAddressBookPage.oContactsAddressbookViewModel.RefreshData();
                    // The push is skipped if the page already has a parent.
                    if (oContactsAddressBookPage.Parent == null)
                    {
                        await Navigation.PushAsync(oContactsAddressBookPage, AppSettings.Animations);
                    }
                }

                ((Xamarin.Forms.ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void lvContacts_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Deselection raises this event with null; ignoring it keeps the previously stored
                // contact.
                if (e.SelectedItem == null)
                {
                    return;
                }

                // The as cast yields null if the selected item is not a Contact.
                oContactsChoosePageViewModel.oContact = ((Xamarin.Forms.ListView)sender).SelectedItem as Contact;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ObservableCollection<Grouping<string, Contact>> ItemsGroupedNew = new ObservableCollection<Grouping<string, Contact>>();
            Grouping<string, Contact> oGroupingNew = null;
            bool bFound = false;
            try
            {
                // Yields so the handler returns to its caller first, and the filtering runs as a
                // continuation.
                await Task.Yield();
                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    foreach (Grouping<string, Contact> oGroup in oContactsChoosePageViewModel.ItemsGrouped)
                    {
                        bFound = false;
                        foreach (Contact oContact in oGroup)
                        {
                            // The match is case-insensitive because both sides are lowercased, and
                            // contacts without a name never match.
                            if (!string.IsNullOrEmpty(oContact.Name) && oContact.Name.ToLower().Contains(e.NewTextValue.ToLower()))
                            {
                                if (!bFound)
                                {
                                    // The copy is cleared so it keeps the original key but holds
                                    // only matches. For example, searching "an" in group "A" with
                                    // Anna and Alex gives a group "A" holding only Anna.
                                    oGroupingNew = new Grouping<string, Contact>(oGroup.Key, oGroup);
                                    oGroupingNew.Clear();
                                }

                                oGroupingNew.Add(oContact);
                                // Stops a group from being added again for its second and later
                                // matches.
                                if (!ItemsGroupedNew.Contains(oGroupingNew))
                                {
                                    ItemsGroupedNew.Add(oGroupingNew);
                                }

                                bFound = true;
                            }
                        }
                    }

                    // With no matches, the list is unbound and the no-records indicator is shown.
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
                    // Empty or whitespace text restores the unfiltered groups and the view model's
                    // own visibility flag.
                    lvContacts.ItemsSource = oContactsChoosePageViewModel.ItemsGrouped;
                    isRecordsVisible.IsVisible = oContactsChoosePageViewModel.IsRecordsVisible;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void tbiCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync(AppSettings.Animations);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void TbiReloadContacts_Clicked(object sender, EventArgs e)
        {
            try
            {
                // In this handler, the reload button only removes focus from the search bar.
                sbSearchContacts.Unfocus();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
