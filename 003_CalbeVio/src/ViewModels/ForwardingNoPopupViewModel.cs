/*
 * Backs a popup for choosing which associated private number a public number forwards to. The
 * constructor turns the selected item's associated numbers into PickerModel entries. It checks the
 * one that matches the active number and keeps that active value for later comparison. SelectItem
 * keeps one name checked as the user taps. Save closes the popup if nothing changed; otherwise it
 * calls SetForwardingNumber and, on success, writes the new value into the matching entry of the
 * my-numbers list before closing.
 */
using MvvmHelpers;
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using static CalbeVio.Helper.AppStates;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.ViewModels
{
    public class ForwardingNoPopupViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private string _publicNumber;
        public string publicNumber
        {
            get => _publicNumber;
            set
            {
                if (string.Equals(_publicNumber, value, StringComparison.Ordinal)) return;
                _publicNumber = value;
                OnPropertyChanged(nameof(publicNumber));
            }
        }

        private Command _CmdClosePopup;
        public Command CmdClosePopup
        {
            get => _CmdClosePopup;
            set
            {
                if (Equals(_CmdClosePopup, value)) return;
                _CmdClosePopup = value;
                OnPropertyChanged(nameof(CmdClosePopup));
            }
        }

        private Command _CmdSelectItem;
        public Command CmdSelectItem
        {
            get => _CmdSelectItem;
            set
            {
                if (Equals(_CmdSelectItem, value)) return;
                _CmdSelectItem = value;
                OnPropertyChanged(nameof(CmdSelectItem));
            }
        }

        private Command _CmdSave;
        public Command CmdSave
        {
            get => _CmdSave;
            set
            {
                if (Equals(_CmdSave, value)) return;
                _CmdSave = value;
                OnPropertyChanged(nameof(CmdSave));
            }
        }

        /// <summary>
        /// Created up front so the constructor can add to it and the view always binds to a
        /// non-null collection; it stays empty when the selected item has no associated numbers.
        /// </summary>
        private ObservableCollection<PickerModel> _assocPrivateNumbers = new ObservableCollection<PickerModel>();
        public ObservableCollection<PickerModel> assocPrivateNumbers
        {
            get => _assocPrivateNumbers;

            set
            {
                if (_assocPrivateNumbers == value)
                {
                    return;
                }

                _assocPrivateNumbers = value;
                OnPropertyChanged(nameof(assocPrivateNumbers));
            }
        }

        /// <summary>
        /// The constructor sets this to a new PickerModel that copies the active number, not to the
        /// list entry itself; SelectItem later replaces it with the tapped list entry.
        /// </summary>
        private PickerModel _selectedPrivateNumber;
        public PickerModel selectedPrivateNumber
        {
            get => _selectedPrivateNumber;

            set
            {
                if (_selectedPrivateNumber == value)
                {
                    return;
                }

                _selectedPrivateNumber = value;
                OnPropertyChanged(nameof(selectedPrivateNumber));
            }
        }

        private bool lstEnable;
        public bool LstEnable
        {
            get => lstEnable;
            set
            {
                if (lstEnable == value) return;
                lstEnable = value;
                OnPropertyChanged(nameof(LstEnable));
            }
        }

        private Style listViewStyle;
        public Style ListViewStyle
        {
            get => listViewStyle;
            set
            {
                if (Equals(listViewStyle, value)) return;
                listViewStyle = value;
                OnPropertyChanged(nameof(ListViewStyle));
            }
        }
        /// <summary>
        /// Holds the active private number as it was when the popup opened, untrimmed; Save
        /// compares the selection against it to decide whether an API call is needed.
        /// </summary>
        private string tempActivePrivateNumber;
        public ForwardingNoPopupViewModel(VirtualNumberWithDetail selectedItem)
        {
            try
            {
                // With no associated numbers only the commands are wired: publicNumber stays unset
                // and the list stays empty.
                if (selectedItem.assocPrivateNumbers == null)
                {
                    CmdSave = new Command(Save);
                    CmdSelectItem = new Command(SelectItem);
                    CmdClosePopup = new Command(ClosePopup);
                    return;
                }
                else
                {
                    tempActivePrivateNumber = selectedItem.activePrivateNumber;
                    // Distinct runs before Trim, so "555" and " 555" both survive and produce two
                    // entries named "555". The query is deferred, and each Count() below
                    // enumerates it again.
                    var privateNumbers = selectedItem.assocPrivateNumbers.Distinct();
                    // Two or more distinct numbers pick the MenuListView style from the
                    // application resources; one or none picks SingleItemListView. A missing
                    // resource key throws, and the catch below logs it.
                    ListViewStyle = privateNumbers.Count() > 1 ? (Style)Xamarin.Forms.Application.Current.Resources["MenuListView"] : (Style)Xamarin.Forms.Application.Current.Resources["SingleItemListView"];
                    publicNumber = selectedItem.number;
                    if (privateNumbers.Count() > 0)
                    {
                        foreach (var rPrivateNumb in privateNumbers)
                        {
                            var privateNumb = rPrivateNumb.Trim();

                            // The comparison uses the trimmed value, so an entry is pre-checked
                            // only when activePrivateNumber has no surrounding spaces; every
                            // duplicate that matches is checked.
                            if (selectedItem.activePrivateNumber == privateNumb)
                            {
                                assocPrivateNumbers.Add(new PickerModel()
                                {
                                    Name = privateNumb,
                                    IsChecked = true
                                });
                                selectedPrivateNumber = new PickerModel()
                                {
                                    Name = privateNumb,
                                    IsChecked = true

                                };
                                continue;
                            }
                            assocPrivateNumbers.Add(new PickerModel()
                            {
                                Name = privateNumb,
                                IsChecked = false
                            });

                        }

                    }
                    LstEnable = privateNumbers.Count() > 1;
                    CmdSave = new Command(Save);
                    CmdSelectItem = new Command(SelectItem);
                    CmdClosePopup = new Command(ClosePopup);
                    CmdClosePopup = new Command(ClosePopup);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void ClosePopup(object obj)
        {
            try
            {
                // Pops the top popup, animated, only when at least one popup is open.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void SelectItem(object obj)
        {
            try
            {
                // Writes the backing field directly, so no change notification is raised for
                // selectedPrivateNumber; a parameter that is not a PickerModel becomes null here.
                _selectedPrivateNumber = obj as PickerModel;
                selectedPrivateNumber.IsChecked = true;
                // Unchecks every entry with a different Name, so only the tapped name stays
                // checked; other entries that share that name are left as they are.
                assocPrivateNumbers.Where(x => x.Name != _selectedPrivateNumber.Name).ForEach(x =>
                {
                    x.IsChecked = false;
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private async void Save(object obj)
        {
            try
            {var numberToUpdate = App.Instance.oMyNumbersPage.myNumbersViewModel.LstActiveNumbers.FirstOrDefault(i => i.number == publicNumber);
// An unchanged choice just closes the popup without calling the API, e.g. opened with active "555"
// and saved with "555" still selected.
if (tempActivePrivateNumber == selectedPrivateNumber.Name)
{
if (PopupNavigation.Instance.PopupStack.Any())
{
await PopupNavigation.Instance.PopAsync(true);
}
return;
}
if (!Helper.Utilities.NetworkConnected())
{
Helper.Utilities.ToastMessage(Helper.AppStrings.NetworkNotConected);
return;
}
// The finally block hides this busy dialog on every exit, including the early returns above where
// it was never shown.
Helper.Utilities.ShowUserDialog("Updating Forwarding number...");
// On success the local entry's activePrivateNumber is updated before the popup closes; on failure
// the popup stays open with a toast so the user can try again.
if (await App.Instance.BravetoAPI.SetForwardingNumber(numberToUpdate.number, selectedPrivateNumber.Name)){numberToUpdate.activePrivateNumber = selectedPrivateNumber.Name;if (PopupNavigation.Instance.PopupStack.Any())
{await PopupNavigation.Instance.PopAsync(true);
}
}
else
{
Helper.Utilities.ToastMessage("Something went wrong. Please try again...");
}
return;}
catch (Exception ex)
{
Logger.Error(ex);
}
finally
{
Helper.Utilities.HideUserDialog();
}
}
}
}
