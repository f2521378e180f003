/*
 * Filters the view model's active numbers by a search text and shows the matches in the page's
 * list. The constructor makes the view model the binding context. Whenever the view model's
 * LstActiveNumbers collection is replaced or changes, the last search text is replayed through the
 * text-changed handler. Active private numbers seen during a search are cached by number and
 * written back onto the shown items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Menu;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
	public partial class MyNumbersPage : ContentPage
	{
		public MyNumbersViewModel myNumbersViewModel;
		private List<VirtualNumberWithDetail> searchedNumber = new List<VirtualNumberWithDetail>();
		private Dictionary<string, string> lstActivePrivateNumbers = new Dictionary<string, string>();
		private string searchText;

		public MyNumbersPage()
		{
			InitializeComponent();
			ResourceStyles();
			BindingContext = myNumbersViewModel = new MyNumbersViewModel(this.Navigation);
			myNumbersViewModel.PropertyChanged += (sender, e) =>
			{
				// Only a replacement of the collection matters here; the new collection gets its
				// own change handler, so later adds and removals also refresh the results.
				if (e.PropertyName != nameof(MyNumbersViewModel.LstActiveNumbers)) return;
				myNumbersViewModel.LstActiveNumbers.CollectionChanged += (s, a) => SearchAgain();
				SearchAgain();
			};
		}

		// The searched list is a copy: a changed list (a removal, a refresh) is searched again.
		private void SearchAgain()
		{
			if (!String.IsNullOrWhiteSpace(searchText))
				SearchBar_OnTextChanged(this, new TextChangedEventArgs(searchText, searchText));
		}

		public void ResourceStyles()
		{
			// These are app-wide resources, so every view that uses these keys picks up sizes
			// scaled to the screen.
			Application.Current.Resources["DropdownMargin"] = new Thickness(0, 0, App.PercentageWithScreen(3), 0);
			Application.Current.Resources["DropdownHeightWidth"] = App.PercentageWithScreen(4);
		}

		public async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Kept so SearchAgain can replay the same text after the list changes.
			searchText = e.NewTextValue;
			searchedNumber = new List<VirtualNumberWithDetail>();
			if (!String.IsNullOrWhiteSpace(e.NewTextValue))
			{
				foreach (var oMyNum in myNumbersViewModel.LstActiveNumbers)
				{

					var normalizedText = AppConstants.FormatText(e.NewTextValue.ToLower());

					// A number matches when its nickname or number contains the lowercased text,
					// or contains the text after AppConstants.FormatText.
					if (oMyNum.NickName.ToLower().Contains(e.NewTextValue.ToLower()) || oMyNum.NickName.Contains(normalizedText) || oMyNum.NickName.Contains(e.NewTextValue.ToLower()) || oMyNum.number.ToLower().Contains(e.NewTextValue.ToLower()) || oMyNum.number.Contains(normalizedText))
					{
						searchedNumber.Add(oMyNum);
					}
					if (!string.IsNullOrEmpty(oMyNum.activePrivateNumber))
					{
						// The cache outlives a single search, so an existing entry is overwritten
						// rather than added a second time.
						var existingItem = lstActivePrivateNumbers.FirstOrDefault(i => i.Key == oMyNum.number);
						if (!existingItem.Equals(default(KeyValuePair<string, string>)))
						{
							lstActivePrivateNumbers[existingItem.Key] = oMyNum.activePrivateNumber;
						}
						else
						{
							lstActivePrivateNumbers.Add(oMyNum.number, oMyNum.activePrivateNumber);
						}
					}
				}
				if (searchedNumber != null && searchedNumber.Count > 0)
				{
					myNumbersViewModel.IsListVisible = true;
				}
				else
				{
					myNumbersViewModel.IsListVisible = false;
				}

				foreach (var item in searchedNumber)
				{
					var existingItem = lstActivePrivateNumbers.FirstOrDefault(i => i.Key == item.number);
					// A number with no cache entry gets null, which is the Value of the default
					// pair.
					item.activePrivateNumber = existingItem.Value;
				}

				// Assigning ItemsSource directly replaces the list's binding until a blank search
				// restores it.
				myNumbersList.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<VirtualNumberWithDetail>(searchedNumber);
			}
			else
			{
				myNumbersViewModel.IsListVisible = true;
				foreach (var item in myNumbersViewModel.LstActiveNumbers)
				{
					var existingItem = lstActivePrivateNumbers.FirstOrDefault(i => i.Key == item.number);
					item.activePrivateNumber = existingItem.Value;
				}
				// Rebinds to the view model's full collection, undoing the direct assignment made
				// for a search.
				myNumbersList.SetBinding(ListView.ItemsSourceProperty, new Binding("LstActiveNumbers"));
			}
		}
	}
}
