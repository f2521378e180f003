/*
 * Builds a Xamarin.Forms page, sets two label texts from app strings and binds the page to a new
 * view model given its navigation.
 */
using System;
using CalbeVio.Helper;
using CalbeVio.ViewModels.AddBraveto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.AddBraveto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchNumberPage : ContentPage
    {
        #region ViewModel
        public SearchNumberPageViewModel oSearchNumberPageViewModel;

        #endregion
        public SearchNumberPage()
        {
            try
            {
                InitializeComponent();
                CreateFlowColumnTemplate();
                lblNoStock.Text = AppStrings.OutOfStock;
                lblSearchInfo.Text = AppStrings.SearchAreacode;
                // The public field and the binding context hold the same view model instance.
                BindingContext = oSearchNumberPageViewModel = new SearchNumberPageViewModel(Navigation);
            }
            catch (Exception e)
            {
                // Setup errors are logged and not rethrown, so the page is still created but steps
                // after the failing one are skipped.
                Logger.Error(e);
            }
        }
    }
}
