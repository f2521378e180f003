/*
 * Drives the page where a user searches for public numbers by a three-digit area code, picks some
 * of them, gives each a forwarding number and places the order. A search fills LstNumbers with up
 * to six results. Each tap on a result toggles its IsSelected flag; for numbers not held in local
 * stock it also reserves or unreserves them through BravetoAPI, then rebuilds itemselected and
 * LstReviews from the selected rows. LstReviews and LstNumbers hold the same NumberPurchase
 * objects, so a forwarding number picked from LstPublicNumbers in the popup shows in both.
 * Confirmation checks every forwarding number, orders itemselected and opens the shared
 * confirmation page, while the back and configure paths return to the root page and refresh the
 * active numbers; every method logs and swallows its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using CalbeVio.Views.AddBraveto;
using CalbeVio.Views.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static CalbeVio.Helper.Utilities;

namespace CalbeVio.ViewModels.AddBraveto

{
    public class SearchNumberPageViewModel : ViewModelBase
    {
        /// <summary>
        /// One logger shared by all instances; each catch block in this class writes the exception
        /// here and goes on without rethrowing, so a failed step leaves the page as it was at the
        /// point of failure.
        /// </summary>
        static NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        #region Private Variables

        private ObservableCollection<availablePrivateNumber> _LstPublicNumbers;
        /// <summary>
        /// Holds the last array returned by ReserveNumber; it is read only right after that call to
        /// pull out the reservation id.
        /// </summary>
        private NumberPurchase[] ReservedNumber;
        private List<NumberPurchase> _Numbersearch;
        private INavigation _Navigation;
        private Command _CmdSelectedNumber;
        private Command _CmdReviewpage;
        private Command _CmdBackTapped;
        private Command _CmdConfirmation;
        private Command _CmdConfigureNumberTap;
        private Command _Cmdselecteditem;
        private Command _CmdItemSelect;
        private Command _CmdSearch;
        private Command _CmdClose;
        private Command _CmdAdd;
        private Command _CmdForwardNumberPopupTap;
        private List<string> _listNumbers;
        private Command _PublicNumberSelectedCommand;
        /// <summary>
        /// Snapshot of the rows in LstNumbers whose IsSelected is true, rebuilt after each tap in
        /// PublicNumberSelected; SearchClicked uses it to keep selections across searches, and
        /// ConfirmationTapped sends it to OrderPublicNumber.
        /// </summary>
        public List<NumberPurchase> itemselected;
        private NumberPurchase _selectedItem;
        private bool _isListVisible;
        private bool _isValid;
        private string _searchnumber;
        private string _forwardnumber;
        private string _reservationNumber;
        private int _selectedcount;
        private bool _isoutofStock;
        private bool _isCartEnabled;
        private bool _isSearchEnabled;
        private bool _isaddEnable;
        private bool _removedReservation;
        private string _forwardNumSearch;
        private string _searchItem;
        private ObservableCollection<NumberPurchase> _lstNumbers;
        private ObservableCollection<NumberPurchase> _lstReview;

        #endregion
        #region Public Variables

        /// <summary>
        /// Like the other properties below, the setter returns early when the value is unchanged so
        /// no extra change notification is raised; for collections this comparison is by reference,
        /// so assigning a new collection always notifies.
        /// </summary>
        public ObservableCollection<availablePrivateNumber> LstPublicNumbers
        {
            get => _LstPublicNumbers;
            set
            {
                if (Equals(LstPublicNumbers, value)) return;
                _LstPublicNumbers = value;
                OnPropertyChanged(nameof(LstPublicNumbers));
            }
        }

        public List<NumberPurchase> Numbersearch
        {
            get => _Numbersearch;
            set
            {
                if (Equals(Numbersearch, value)) return;
                _Numbersearch = value;
                OnPropertyChanged(nameof(Numbersearch));
            }
        }

        public INavigation Navigation
        {
            get => _Navigation;
            set
            {
                if (Equals(_Navigation, value)) return;
                _Navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        public Command CmdSelectedNumber
        {
            get => _CmdSelectedNumber;
            set
            {
                if (Equals(_CmdSelectedNumber, value)) return;
                _CmdSelectedNumber = value;
                OnPropertyChanged(nameof(CmdSelectedNumber));
            }
        }

        public Command CmdReviewpage
        {
            get => _CmdReviewpage;
            set
            {
                if (Equals(_CmdReviewpage, value)) return;
                _CmdReviewpage = value;
                OnPropertyChanged(nameof(CmdReviewpage));
            }
        }

        public Command CmdBackTapped
        {
            get => _CmdBackTapped;
            set
            {
                if (Equals(_CmdBackTapped, value)) return;
                _CmdBackTapped = value;
                OnPropertyChanged(nameof(CmdBackTapped));
            }
        }
        public Command CmdConfirmation
        {
            get => _CmdConfirmation;
            set
            {
                if (Equals(_CmdConfirmation, value)) return;
                _CmdConfirmation = value;
                OnPropertyChanged(nameof(CmdConfirmation));
            }
        }

        public Command CmdConfigureNumberTap
        {
            get => _CmdConfigureNumberTap;
            set
            {
                if (Equals(_CmdConfigureNumberTap, value)) return;
                _CmdConfigureNumberTap = value;
                OnPropertyChanged(nameof(CmdConfigureNumberTap));
            }
        }

        public Command Cmdselecteditem
        {
            get => _Cmdselecteditem;
            set
            {
                if (Equals(_Cmdselecteditem, value)) return;
                _Cmdselecteditem = value;
                OnPropertyChanged(nameof(Cmdselecteditem));
            }
        }
        public Command CmdItemSelect
        {
            get => _CmdItemSelect;
            set
            {
                if (Equals(_CmdItemSelect, value)) return;
                _CmdItemSelect = value;
                OnPropertyChanged(nameof(CmdItemSelect));
            }
        }

        public Command CmdSearch
        {
            get => _CmdSearch;
            set
            {
                if (Equals(_CmdSearch, value)) return;
                _CmdSearch = value;
                OnPropertyChanged(nameof(CmdSearch));
            }
        }

        public Command CmdClose
        {
            get => _CmdClose;
            set
            {
                if (Equals(_CmdClose, value)) return;
                _CmdClose = value;
                OnPropertyChanged(nameof(CmdClose));
            }
        }

        public Command CmdAdd
        {
            get => _CmdAdd;
            set
            {
                if (Equals(_CmdAdd, value)) return;
                _CmdAdd = value;
                OnPropertyChanged(nameof(CmdAdd));
            }
        }

        public Command CmdForwardNumberPopupTap
        {
            get => _CmdForwardNumberPopupTap;
            set
            {
                if (Equals(_CmdForwardNumberPopupTap, value)) return;
                _CmdForwardNumberPopupTap = value;
                OnPropertyChanged(nameof(CmdForwardNumberPopupTap));
            }
        }

        public List<string> listNumbers
        {
            get => _listNumbers;
            set
            {
                if (Equals(listNumbers, value)) return;
                _listNumbers = value;
                OnPropertyChanged(nameof(listNumbers));
            }
        }

        public Command PublicNumberSelectedCommand
        {
            get => _PublicNumberSelectedCommand;
            set
            {
                if (Equals(_PublicNumberSelectedCommand, value)) return;
                _PublicNumberSelectedCommand = value;
                OnPropertyChanged(nameof(PublicNumberSelectedCommand));
            }
        }

        public NumberPurchase SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public bool IsListVisible
        {
            get => _isListVisible;
            set
            {
                if (_isListVisible == value) return;
                _isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid == value) return;
                _isValid = value;
                OnPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// Each change recomputes IsSearchEnabled before notifying, so the search button follows
        /// the text as it is typed.
        /// </summary>
        public string Searchnumber
        {
            get => _searchnumber;
            set
            {
                if (string.Equals(_searchnumber, value)) return;
                _searchnumber = value;
                SearchEnabled();
                OnPropertyChanged(nameof(Searchnumber));
            }
        }

        /// <summary>
        /// Holds the publicNumber of the result whose forwarding number is being chosen;
        /// NumberSelected uses it to find that row in LstReviews.
        /// </summary>
        public string Forwardnumber
        {
            get => _forwardnumber;
            set
            {
                if (string.Equals(_forwardnumber, value)) return;
                _forwardnumber = value;
                SearchEnabled();
                OnPropertyChanged(nameof(Forwardnumber));
            }
        }

        public string ReservationNumber
        {
            get => _reservationNumber;
            set
            {
                if (string.Equals(_reservationNumber, value)) return;
                _reservationNumber = value;
                OnPropertyChanged(nameof(ReservationNumber));
            }
        }

        public int Selectedcount
        {
            get => _selectedcount;
            set
            {
                if (_selectedcount == value) return;
                _selectedcount = value;
                OnPropertyChanged(nameof(Selectedcount));
            }
        }

        private bool isAnimationVisible = true;
        public bool IsAnimationVisible
        {
            get => isAnimationVisible;
            set
            {
                if (isAnimationVisible == value) return;
                isAnimationVisible = value;
                OnPropertyChanged(nameof(IsAnimationVisible));
            }
        }

        private bool isSearchVisible = true;
        public bool IsSearchVisible
        {
            get => isSearchVisible;
            set
            {
                if (isSearchVisible == value) return;
                isSearchVisible = value;
                OnPropertyChanged(nameof(IsSearchVisible));
            }
        }

        public bool IsoutofStock
        {
            get => _isoutofStock;
            set
            {
                if (_isoutofStock == value) return;
                _isoutofStock = value;
                OnPropertyChanged(nameof(IsoutofStock));
            }
        }

        /// <summary>
        /// Besides notifying, the setter calls ChangeCanExecute so CmdReviewpage, whose CanExecute
        /// reads this flag, is enabled or disabled at once.
        /// </summary>
        public bool IsCartEnabled
        {
            get => _isCartEnabled;
            set
            {
                if (_isCartEnabled == value) return;
                _isCartEnabled = value;
                CmdReviewpage?.ChangeCanExecute();
                OnPropertyChanged(nameof(IsCartEnabled));
            }
        }

        public bool IsSearchEnabled
        {
            get => _isSearchEnabled;
            set
            {
                if (_isSearchEnabled == value) return;
                _isSearchEnabled = value;
                OnPropertyChanged(nameof(IsSearchEnabled));
            }
        }

        public bool IsAddEnable
        {
            get => _isaddEnable;
            set
            {
                if (_isaddEnable == value) return;
                _isaddEnable = value;
                OnPropertyChanged(nameof(IsAddEnable));
            }
        }

        public bool RemovedReservation
        {
            get => _removedReservation;
            set
            {
                if (_removedReservation == value) return;
                _removedReservation = value;
                OnPropertyChanged(nameof(RemovedReservation));
            }
        }

        /// <summary>
        /// Each change recomputes IsAddEnable, which the Add button depends on.
        /// </summary>
        public string ForwardNumSearch
        {
            get => _forwardNumSearch;
            set
            {
                if (string.Equals(_forwardNumSearch, value)) return;
                _forwardNumSearch = value;
                AddEnabled();
                OnPropertyChanged(nameof(ForwardNumSearch));
            }
        }

        public string SearchItem
        {
            get => _searchItem;
            set
            {
                if (string.Equals(_searchItem, value)) return;
                _searchItem = value;
                OnPropertyChanged(nameof(SearchItem));
            }
        }

        public ObservableCollection<NumberPurchase> LstNumbers
        {
            get => _lstNumbers;
            set
            {
                if (Equals(LstNumbers, value)) return;
                _lstNumbers = value;
                OnPropertyChanged(nameof(LstNumbers));
            }
        }

        public ObservableCollection<NumberPurchase> LstReviews
        {
            get => _lstReview;
            set
            {
                if (Equals(LstReviews, value)) return;
                _lstReview = value;
                OnPropertyChanged(nameof(LstReviews));
            }
        }

        #endregion
        #region Constructor

        public SearchNumberPageViewModel(INavigation navigation)
        {
            try
            {
                Navigation = navigation;
                LstNumbers = new ObservableCollection<NumberPurchase>();
                // The ObservableCollection constructor copies the entries of
                // availablePrivateNumbers into a new collection, so numbers added by
                // AddForwardnumber appear only in this page's list and not in the source list.
                LstPublicNumbers = new ObservableCollection<availablePrivateNumber>(App.Instance.oMyNumbersPage.myNumbersViewModel.oAddBravetoInfo.availablePrivateNumbers);
                PublicNumberSelectedCommand = new Command<NumberPurchase>(PublicNumberSelected);
                // The review command can run only while IsCartEnabled is true, that is while at
                // least one result is selected.
                CmdReviewpage = new Command(ReviewNumberpageNavigation, () => IsCartEnabled);
                // The page name passed as the command parameter decides in BackTapped whether to
                // pop one page or go back to the root.
                CmdBackTapped = new Command<string>(async (x) =>
                {
                    await BackTapped(x);
                });
                CmdSearch = new Command(SearchClicked);
                CmdConfirmation = new Command(ConfirmationTapped);
                CmdConfigureNumberTap = new Command(ConfigureNumberTap);
                CmdForwardNumberPopupTap = new Command(ForwardNumberPopupTap);
                CmdSelectedNumber = new Command(NumberSelected);
                CmdAdd = new Command(AddForwardnumber);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Enabled only for exactly three characters, for example "415" enables the search and "41"
        /// or "4155" disable it; digits are checked later, in SearchClicked.
        /// </summary>
        public void SearchEnabled()
        {
            try
            {
                IsSearchEnabled = !string.IsNullOrEmpty(Searchnumber) && Searchnumber.Length == 3 ? true : false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Enabled only for exactly ten characters; AddForwardnumber then applies the fuller number
        /// pattern, so a ten-character entry with a letter still gets refused there.
        /// </summary>
        public void AddEnabled()
        {
            try
            {
                IsAddEnable = !string.IsNullOrEmpty(ForwardNumSearch) && ForwardNumSearch.Length == 10 ? true : false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Toggles one search result; the item must be in LstNumbers, since all counts are taken
        /// from that list.
        /// </summary>
        public async void PublicNumberSelected(NumberPurchase item)
        {
            try
            {
                if (!NetworkConnected())
                {
                    ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // A price of zero shows as "Included in Plan"; any other price uses the currency
                // format of the current culture, for example 2.5 becomes "$2.50" under en-US.
                item.monthlyPrice = item.price == 0 ? "Included in Plan" : item.price.ToString("C");
                // The forwarding number is reset to the placeholder on every tap, selecting or
                // deselecting; ForwardNumberPopupTap and ConfirmationTapped both treat this text
                // as "nothing chosen".
                item.privateNumber = "Select forwarding number";
                if (item.IsSelected==false)
                {
                    item.IsSelected = true;

                    // The count is taken after marking the item, so it includes the item itself;
                    // with pnMaximum 2 and two rows already selected, the third tap gives 3 and
                    // goes to the else branch.
                    Selectedcount = LstNumbers.Count(x => x.IsSelected == true);
                    IsCartEnabled = Selectedcount == 0 ? false : true;
                    if (Selectedcount <= App.Instance.oMyNumbersPage.myNumbersViewModel.oAddBravetoInfo.pnMaximum)
                    {
                        // Items marked localStock are selected without any call to the server.
                        if (!item.localStock)
                        {
                            ReservedNumber = await App.Instance.BravetoAPI.ReserveNumber(item.publicNumber);
                            // A null result means the reservation failed, so the selection is
                            // undone and the counts and cart flag are recomputed before leaving,
                            // which also skips the rebuild of LstReviews below.
                            if (ReservedNumber == null)
                            {
                                ToastMessage(item.formattedNumber + " Selection Failed");
                                item.IsSelected = false;
                                Selectedcount = LstNumbers.Count(x => x.IsSelected == true);
                                IsCartEnabled = Selectedcount == 0 ? false : true;
                                return;
                            }
                            // The loop leaves ReservationNumber holding the last reservation id in
                            // the returned array.
                            foreach (var k in ReservedNumber.Select(x => x.reservationId).ToArray()) { ReservationNumber = k; }
                            // ToList forces the Select to run, which writes the reservation id
                            // onto each row in LstNumbers with the same formattedNumber;
                            // UnReserveNumber later reads it back from item.reservationId.
                            LstNumbers.Where(c => c.formattedNumber == item.formattedNumber).Select(x => x.reservationId = ReservationNumber).ToList();
                        }
                    }
                    else
                    {
                        // Over the limit the tap is undone and a popup is shown instead of
                        // reserving anything.
                        item.IsSelected = false;
                        Selectedcount = LstNumbers.Count(x => x.IsSelected == true);
                        IsCartEnabled = Selectedcount == 0 ? false : true;
                        await Navigation.PushPopupAsync(new UpdatePlanAlertPopup(true,false));
                    }

                }
                else
                {
                    // Deselection updates the counts first so the cart reflects the change even
                    // while the unreserve call is still running.
                    item.IsSelected = false;
                    Selectedcount = LstNumbers.Count(x => x.IsSelected == true);
                    IsCartEnabled = Selectedcount == 0 ? false : true;
                    if (!item.localStock)
                    {
                        RemovedReservation = await App.Instance.BravetoAPI.UnReserveNumber(item.reservationId);
                        // If the server does not release the reservation, the row is selected
                        // again so the page still matches what is held on the server.
                        if (RemovedReservation == false)
                        {
                            item.IsSelected = true;
                            Selectedcount = LstNumbers.Count(x => x.IsSelected == true);
                            IsCartEnabled = Selectedcount == 0 ? false : true;
                        }
                    }
                }
                // Both lists are rebuilt from LstNumbers after every toggle, failed or not, except
                // the early returns above; LstReviews is a new collection each time but holds the
                // same item objects.
                itemselected = LstNumbers.Where(x => x.IsSelected).ToList();
                LstReviews = new ObservableCollection<NumberPurchase>(itemselected);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Runs the area-code search and decides which of the result list, the search box and the
        /// out-of-stock view are shown.
        /// </summary>
        private async void SearchClicked()
        {
            try
            {
                if (!NetworkConnected())
                {
                    ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // Only digits pass, for example "415" is searched and "41a" gets the toast; a null
                // Searchnumber makes Regex.Match throw, which the catch logs.
                if (!Regex.Match(Searchnumber, @"^[0-9]+$").Success)
                {
                    ToastMessage("Please enter a valid Area Code");
                    return;
                }
                ShowUserDialog(AppStrings.Loading);
                // A null result is treated below as a failed search and leaves the search box
                // showing.
                Numbersearch = await App.Instance.BravetoAPI.GetPurchaseNumber(Searchnumber);// count will be zero if no number is available with the searched areacode
                if (!string.IsNullOrEmpty(Searchnumber))
                {
                    if (Numbersearch != null)
                    {
                        if (Numbersearch.Count > 0)
                        {
                            IsoutofStock = false;
                            IsSearchVisible = false;
                            // After an earlier selection, the selected rows are kept at the top
                            // and only new results whose formattedNumber does not match one of
                            // them are added.
                            if (itemselected != null)
                            {
                                var filterList = itemselected.Where(x => x.IsSelected == true).ToList();
                                var itemonly = Numbersearch.Where(x => filterList.All(item => item.formattedNumber != x.formattedNumber)).ToList();//pick only the unmatched ones
                                filterList.AddRange(itemonly);
                                // With 2 selected rows and 10 results of which one duplicates a
                                // selected number, the merged list has 2 + 9 = 11 rows and the
                                // first six are shown: the 2 selected and 4 new.
                                LstNumbers = new ObservableCollection<NumberPurchase>(filterList.Take(6));
                            }
                            else
                            {
                                LstNumbers = new ObservableCollection<NumberPurchase>(Numbersearch.Take(6));
                            }
                        }
                        else
                        {
                            // No numbers for this area code: if rows are already selected they
                            // stay as the whole list and an alert is shown, otherwise the
                            // out-of-stock view replaces the search.
                            if (itemselected!=null && itemselected.Count()>0)
                            {
                            	LstNumbers = new ObservableCollection<NumberPurchase>(itemselected);
                                App.Instance.MainPage.DisplayAlert("Out Of Stock ", AppStrings.OutOfStock, "OK");
                            }
                            else
                            {
                                IsoutofStock = true;
                                IsSearchVisible = false;
                            }
                        }
                    }
                    else
                    {
                        IsoutofStock = false;
                        IsSearchVisible = true;
                    }
                }
                else
                {
                    IsSearchVisible = false;
                }



            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every exit, including the early returns before the dialog was shown.
                HideUserDialog();
            }
        }

        private async void ReviewNumberpageNavigation()
        {
            try
            {
                await Navigation.PushAsync(new ReviewVumbersPage());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// For "ConfirmationPage" it does the same as ConfigureNumberTap; any other name pops just
        /// the current page.
        /// </summary>
        public async Task BackTapped(string pageName)
        {
            try
            {
                if (pageName == "ConfirmationPage")
                {
                    if (!NetworkConnected())
                    {
                        ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }
                    ShowUserDialog(AppStrings.Loading);
                    await Navigation.PopToRootAsync();
                    // Clearing the cached page makes the next ConfirmationTapped build a new
                    // ConfirmationPage instead of reusing this one.
                    App.Instance.oConfirmationPage = null;
                    // Reloads the active numbers on the numbers page so the ones just ordered are
                    // listed there.
                    await App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers(true);
                }
                else
                {
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                HideUserDialog();
            }
        }

        public async void ConfirmationTapped()
        {
            try
            {
                if (!NetworkConnected())
                {
                    ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // Each forwarding number must be an optional plus, a first digit from 1 to 9 and
                // then 7 to 14 more digits, so 8 to 15 digits in all; "5551234567" passes, while
                // the placeholder "Select forwarding number" fails and blocks the order.
                if (LstReviews.Any(x => !Regex.Match(x.privateNumber, @"^\+?[1-9][0-9]{7,14}$").Success))
                {
                    App.Instance.MainPage.DisplayAlert("Invalid Forwarding Numbers! ", AppStrings.ForwardNumberAlert, "OK");
                    return;
                }
                ShowUserDialog(AppStrings.Loading);
                // Orders the selected rows; if the call returns false the method only hides the
                // loading dialog and the user stays on this page.
                if (await App.Instance.BravetoAPI.OrderPublicNumber(itemselected))
                {
                    // Contacts are updated only when both settings are on, and SetupContacts runs
                    // only if GetVirtualNumbers left a list in oVirtualNumbers.
                    if (AppSettingsPageViewModel.useContacts && AppSettingsPageViewModel.addVumbersToContacts)// update contacts if the settings are enabled
                    {
                        await App.Instance.BravetoAPI.GetVirtualNumbers();
                        if (App.Instance.BravetoAPI.oVirtualNumbers != null)
                        {
                            await App.Instance.SetupContacts();
                        }
                    }
                    // The confirmation page is created once and kept on App.Instance until a back
                    // or configure tap clears it.
                    if (App.Instance.oConfirmationPage == null)
                    {
                        App.Instance.oConfirmationPage = new ConfirmationPage();
                    }
                    await Navigation.PushAsync(App.Instance.oConfirmationPage);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                HideUserDialog();
            }
        }

        /// <summary>
        /// Returns to the root page, clears the cached confirmation page and refreshes the active
        /// numbers, the same steps BackTapped takes for "ConfirmationPage".
        /// </summary>
        public async void ConfigureNumberTap()
        {
            try
            {
                if (!NetworkConnected())
                {
                    ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                ShowUserDialog(AppStrings.Loading);
                await Navigation.PopToRootAsync();
                App.Instance.oConfirmationPage = null;
                await App.Instance.oMyNumbersPage.myNumbersViewModel.RefreshActivePublicNumbers(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                HideUserDialog();
            }
        }

        /// <summary>
        /// The command parameter is the result row whose forwarding number is being set.
        /// </summary>
        private async void ForwardNumberPopupTap(object obj)
        {
            try
            {
                var item = obj as NumberPurchase;
                Forwardnumber = item.publicNumber;
                // When the row already has a forwarding number, the matching entry in
                // LstPublicNumbers is checked so the popup opens with the current choice marked.
                if (!string.IsNullOrEmpty(item.privateNumber) && item.privateNumber != "Select forwarding number")
                {
                    LstPublicNumbers.FirstOrDefault(x => x.FormattedNumberNickName == item.privateNumber).IsChecked = true;
                }
                await Navigation.PushPopupAsync(new ActivePublicNumbersPopUp("AddBraveto", null));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// The command parameter is the chosen entry of LstPublicNumbers.
        /// </summary>
        private async void NumberSelected(object obj)
        {
            try
            {
                var item = obj as availablePrivateNumber;
                item.IsChecked = true;
                // Unchecks every other entry so only one forwarding number is checked at a time.
                LstPublicNumbers.Where(x => x.FormattedNumberNickName != item.FormattedNumberNickName).ForEach(x => x.IsChecked = false);
                // ToList forces the Select to run, which writes the chosen number onto the review
                // row whose publicNumber was stored in Forwardnumber; the same object sits in
                // LstNumbers, so both lists see the change.
                LstReviews.Where(x => x.publicNumber == Forwardnumber).Select(c => { c.privateNumber = item.FormattedNumberNickName; return c; }).ToList();
                // Closes only the top popup, and only when one is open.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
                // Clears the entry box, which through its setter also turns the Add button off.
                ForwardNumSearch = string.Empty;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void AddForwardnumber()
        {
            try
            {
                // A number already in the list is ignored without a message.
                if (LstPublicNumbers.Any(x => x.FormattedNumberNickName.Equals(ForwardNumSearch))) return;

                if (!Regex.Match(ForwardNumSearch, @"^\+?[1-9][0-9]{7,14}$").Success)
                {
                    ToastMessage("Please enter a valid forwarding number.");
                    return;
                }
                // Kept so the entry can be restored after the list has been updated.
                var _forNumSearch = ForwardNumSearch;
                LstPublicNumbers.Add(new availablePrivateNumber
                {
                    FormattedNumberNickName = ForwardNumSearch,
                    value = ForwardNumSearch
                });
                // The setter ignores a value equal to the current one, so clearing and then
                // restoring the text makes it run twice, raising two change notifications and
                // recomputing IsAddEnable while the user keeps the number they typed.
                ForwardNumSearch = string.Empty;
                ForwardNumSearch = _forNumSearch;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion
    }

}
