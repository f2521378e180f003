/*
 * Runs the dial pad screen. Key presses add to InputString, and its setter reformats DisplayText
 * and rechecks whether delete is allowed. The delete command, a repeating back-press timer and
 * Clear all trim or empty that same string. Clear also resets the view, and it runs when the
 * unauthenticated message arrives. Call, message and add-contact taps are passed on the main
 * thread to the app's dial pad page object. Two contact messages copy the device contacts into
 * ContactList for binding.
 */
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    public class DialPadPageViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private string inputString = "";
        private string displayText = "";
        /// <summary>
        /// The timer is created stopped, with infinite due time and period, so it ticks only after
        /// something calls Change on it. Each tick removes one character through OntBackPressed.
        /// </summary>
        public System.Threading.Timer tmrBackPressed;
        public ObservableCollection<Plugin.ContactService.Shared.Contact> ListCheck = new ObservableCollection<Plugin.ContactService.Shared.Contact>();
        private ObservableCollection<Plugin.ContactService.Shared.Contact> contactList = new ObservableCollection<Plugin.ContactService.Shared.Contact>();
        private ObservableCollection<Plugin.ContactService.Shared.Contact> tempContactList = new ObservableCollection<Plugin.ContactService.Shared.Contact>();
        /// <summary>
        /// EntryTapped sets this to true so the paste popup is pushed only once. Nothing in this
        /// class sets it back to false, so another popup opens only after outside code resets it.
        /// </summary>
        public bool clipBoardOpened = false;

        public ObservableCollection<Plugin.ContactService.Shared.Contact> ContactList
        {
            get => contactList;
            set
            {
                // Equals compares the collection references, so assigning the same instance raises
                // no notification. Adding to or removing from the collection is reported by the
                // collection itself, not by this setter.
                if (Equals(ContactList, value)) { return; }
                contactList = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<Plugin.ContactService.Shared.Contact> TempContactList
        {
            get => tempContactList;
            set
            {
                if (Equals(TempContactList, value)) { return; }
                tempContactList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Clear uses this to reset the page's own controls along with the input string.
        /// </summary>
        public IView View
        {
            get => view;
            set
            {
                if (Equals(view, value))
                {
                    return;
                }

                view = value;
                OnPropertyChanged();
            }
        }
        public ICommand AddCharCommand
        {
            get => addCharCommand;
            protected set
            {
                if (Equals(addCharCommand, value))
                {
                    return;
                }

                addCharCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteCharCommand
        {
            get => deleteCharCommand;
            protected set
            {
                if (Equals(deleteCharCommand, value))
                {
                    return;
                }

                deleteCharCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand EntryTappedCommand
        {
            get => entryTappedCommand;
            protected set
            {
                if (Equals(entryTappedCommand, value))
                {
                    return;
                }

                entryTappedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand AddContactCommand
        {
            get => addContactCommand;
            protected set
            {
                if (Equals(addContactCommand, value))
                {
                    return;
                }

                addContactCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CallCommandClicked
        {
            get => callCommandClicked;
            protected set
            {
                if (Equals(callCommandClicked, value))
                {
                    return;
                }

                callCommandClicked = value;
                OnPropertyChanged();
            }
        }

        public ICommand MessageCommandClicked
        {
            get => messageCommandClicked;
            protected set
            {
                if (Equals(messageCommandClicked, value))
                {
                    return;
                }

                messageCommandClicked = value;
                OnPropertyChanged();
            }
        }

        public INavigation Navigation
        {
            get => navigation;
            set
            {
                if (Equals(navigation, value))
                {
                    return;
                }

                navigation = value;
                OnPropertyChanged();
            }
        }

        private IView view;
        private ICommand addCharCommand;
        private ICommand deleteCharCommand;
        private ICommand entryTappedCommand;
        private ICommand addContactCommand;
        private ICommand callCommandClicked;
        private ICommand messageCommandClicked;
        private INavigation navigation;

        public DialPadPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                // The parameter has the same name as the property, so "this." is needed to assign
                // the property rather than the parameter.
                this.View = View;
                Navigation = navigation;
                AddCharCommand = new Command<string>(key =>
                                                    {
                                                        try
                                                        {
                                                            if (key == "+" || key == "0")
                                                            {
                                                                App.Instance.oDialPadPage.zeroButton.BackgroundColor = Color.Transparent;
                                                            }

                                                            // The append goes through the InputString setter,
                                                            // which updates DisplayText and the delete button's
                                                            // enabled state.
                                                            InputString += key;
                                                            if (AppSettingsPageViewModel.touchTone)
                                                            {
                                                                // The sound name is built from the key: "5" gives
                                                                // "dtmf5_200ms", "#" gives "dtmfp_200ms" and "*"
                                                                // gives "dtmfs_200ms". It plays only while the
                                                                // touch-tone setting is on.
                                                                App.Instance.AppAudio.Play("dtmf" + key.Replace("#", "p").Replace("*", "s") + "_200ms", AppAudio.SoundType.DTMF, false);
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Logger.Error(ex);
                                                        }
                                                    });

                EntryTappedCommand = new Command(EntryTapped);

                AddContactCommand = new Command(OnAddPressed);

                CallCommandClicked = new Command(OnCallTapped);

                MessageCommandClicked = new Command(OnTextTapped);

                // The can-execute check (Length > 0) keeps Substring(0, -1) from running on an
                // empty string. For example, "123" becomes "12". The InputString setter calls
                // ChangeCanExecute, so the bound button turns off as soon as the string is empty.
                DeleteCharCommand = new Command
                (
                    (nothing) => InputString = InputString.Substring(0, InputString.Length - 1),
                    (nothing) => InputString.Length > 0
                );


                // The timer callback runs on a thread-pool thread. OntBackPressed therefore moves
                // its work to the main thread before it touches bound properties.
                tmrBackPressed = new System.Threading.Timer((x) =>
                {
                    OntBackPressed();
                },
                null,
                Timeout.Infinite,
                Timeout.Infinite);

                // This subscription is made here rather than in Listen, so Listen(false) does not
                // remove it, and logging out still clears the dial pad.
                MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (x) =>
                {
                    await Clear();
                });
                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// With true, both the Initialized state change and the RefreshContactsDisplay command
        /// reload ContactList through RefreshData. With false, exactly those two subscriptions are
        /// removed.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                if (Enable)
                {
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.Initialized.ToString(), async (x) =>
                    {
                        await RefreshData();
                    });

                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshContactsDisplay.ToString(), async (x) =>
                    {
                        await RefreshData();
                    });
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshContactsDisplay.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.Initialized.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Makes the bound buttons for both commands ask again whether they may run.
        /// Command&lt;string&gt; derives from Command, so both casts work.
        /// </summary>
        private void RefreshCanExecutes()
        {
            ((Command)AddCharCommand).ChangeCanExecute();
            ((Command)DeleteCharCommand).ChangeCanExecute();
        }

        /// <summary>
        /// Called once per timer tick. Each call removes one trailing character. Once the string is
        /// already empty, it asks the page to stop the back-press repeat. For example, "123"
        /// empties after three ticks, and the fourth tick calls StoptBackPressed.
        /// </summary>
        public void OntBackPressed()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The length check comes first, so Substring is never called on an empty
                        // string.
                        if (InputString.Length > 0)
                        {
                            InputString = InputString.Substring(0, InputString.Length - 1);
                        }
                        else
                        {
                            App.Instance.oDialPadPage.StoptBackPressed();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void OnAddPressed()
        {
            try
            {
                // The inner try is needed because an exception inside the async lambda surfaces on
                // the main thread, not in this method. The outer catch only sees failures to
                // schedule the lambda.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await App.Instance.oDialPadPage.TappedAdd();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void OnCallTapped()
        {
            try
            {
                // Same pattern as OnAddPressed: the page's CallTapped runs on the main thread, and
                // its errors are logged by the inner catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await App.Instance.oDialPadPage.CallTapped();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void OnTextTapped()
        {
            try
            {
                // Same pattern again, this time forwarding to the page's MessageTapped.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await App.Instance.oDialPadPage.MessageTapped();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The link page is created once and cached on App.Instance. A later call with a different
        /// number reuses the cached page, so that number never reaches it. Both branches push the
        /// cached page onto the navigation stack.
        /// </summary>
        public async Task DeviceNumberPage(string devicePhoneNumber)
        {
            try
            {
                if (!string.IsNullOrEmpty(devicePhoneNumber))
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage(devicePhoneNumber);
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
                else
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage();
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Only schedules the reset on the main thread and returns. The returned task is already
        /// complete before View.Clear and the string reset actually run.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        View.Clear();
                        // Going through the setter also empties DisplayText and turns off the
                        // delete command.
                        InputString = "";

                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The method is async void, so the surrounding catch is the only place a failed popup push
        /// is handled.
        /// </summary>
        public async void EntryTapped()
        {
            try
            {
                if (!clipBoardOpened)
                {
                    // The flag is set before the await, so a second tap while the push is still
                    // running does not open another popup.
                    clipBoardOpened = true;

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ClipBoardPopup(), true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }


        /// <summary>
        /// Clears the same collection and refills it rather than assigning a new one, so existing
        /// bindings see the Clear and Add notifications. If oContactList is null, the foreach
        /// throws, the error is logged, and ContactList stays empty.
        /// </summary>
        private async Task RefreshData([CallerMemberName] string CallerName = "")
        {
            try
            {
                ContactList.Clear();
                foreach (var contact in DeviceContacts.oContactList)
                    ContactList.Add(contact);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// When the value actually changes, the setter stores it, notifies, recomputes DisplayText
        /// with AppConstants.FormatText, and then rechecks whether delete can run. An equal value
        /// returns early, so no reformat happens.
        /// </summary>
        public string InputString
        {
            get => inputString;
            set
            {
                try
                {
                    if (inputString == value)
                    {
                        return;
                    }
                    inputString = value;
                    OnPropertyChanged();

                    DisplayText = AppConstants.FormatText(inputString);

                    ((Command)DeleteCharCommand).ChangeCanExecute();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }

        public string DisplayText
        {
            get => displayText;
            set
            {
                if (displayText == value) { return; }
                displayText = value;
                OnPropertyChanged();
            }
        }
    }
}
