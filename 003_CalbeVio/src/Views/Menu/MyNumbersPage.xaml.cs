/*
 * Filters the page's active numbers as the search text changes and keeps each number's active
 * private number across searches. The constructor binds the page to a MyNumbersViewModel built
 * with its Navigation. The handler reads that model's LstActiveNumbers, caches private numbers by
 * number, and gives myNumbersList either the matches or the full list. Both log exceptions rather
 * than throw them.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using NLog;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Sharpnado.CollectionView.RenderedViews;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyNumbersPage : ContentPage
	{
		public MyNumbersViewModel myNumbersViewModel;
		List<VirtualNumberWithDetail> searchedNumber = new List<VirtualNumberWithDetail>();
		/// <summary>
		/// Maps a number to its last non-empty activePrivateNumber. Entries are only added or
		/// updated, never removed, so they outlive each search.
		/// </summary>
		Dictionary<string, string> lstActivePrivateNumbers = new Dictionary<string, string>();

		public MyNumbersPage()
		{
			try
			{
				InitializeComponent();
				BindingContext = myNumbersViewModel = new MyNumbersViewModel(Navigation);
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}


		public void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Rebuilt on every change so earlier matches never carry over.
				searchedNumber = new List<VirtualNumberWithDetail>();
				if (!string.IsNullOrWhiteSpace(e.NewTextValue))
				{
					foreach (var oMyNum in myNumbersViewModel.LstActiveNumbers)
					{
						string formattedText = AppConstants.FormatText(e.NewTextValue.ToLower());

						// A number matches when its nickname or number contains the lowercased
						// text or its AppConstants.FormatText form.
						if (oMyNum.NickName.ToLower().Contains(e.NewTextValue.ToLower()) || oMyNum.NickName.Contains(formattedText) || oMyNum.NickName.Contains(e.NewTextValue.ToLower()) || oMyNum.number.ToLower().Contains(e.NewTextValue.ToLower()) || oMyNum.number.Contains(formattedText))
						{
							searchedNumber.Add(oMyNum);
						}
						// Runs for every active number, not just matches, so the cache covers the
						// whole list.
						if (!string.IsNullOrEmpty(oMyNum.activePrivateNumber))
						{
							var result = lstActivePrivateNumbers.FirstOrDefault(i => i.Key == oMyNum.number);
							// FirstOrDefault returns a default pair with a null key when the
							// number is absent, so this comparison separates update from add.
							if (!result.Equals(default(KeyValuePair<string, string>)))
							{
								lstActivePrivateNumbers[result.Key] = oMyNum.activePrivateNumber;
							}
							else
							{
								lstActivePrivateNumbers.Add(oMyNum.number, oMyNum.activePrivateNumber);
							}
						}
					}

					if (searchedNumber != null && searchedNumber.Count > 0)
						myNumbersViewModel.IsListVisible = true;
					else
						myNumbersViewModel.IsListVisible = false;

					foreach (var item in searchedNumber)
					{
						var val = lstActivePrivateNumbers.FirstOrDefault(i => i.Key == item.number);
						// A number missing from the cache gets a null activePrivateNumber.
						item.activePrivateNumber = val.Value;
					}

					myNumbersList.ItemsSource = new ObservableCollection<VirtualNumberWithDetail>(searchedNumber);						
				}
				else
				{
					// Blank or whitespace text shows the whole list, with private numbers restored
					// from the cache.
					myNumbersViewModel.IsListVisible = true;
					foreach (var item in myNumbersViewModel.LstActiveNumbers)
					{
						var val = lstActivePrivateNumbers.FirstOrDefault(i => i.Key == item.number);
						item.activePrivateNumber = val.Value;
					}
					myNumbersList.ItemsSource = new ObservableCollection<VirtualNumberWithDetail>(myNumbersViewModel.LstActiveNumbers);
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

	}
}
