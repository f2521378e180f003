/*
 * Runs the page for adding a contact, which starts from a given number and binds to a view model
 * that also gets this page's navigation. Pressing return in the number field saves the contact
 * only when the view model has both a name and a number. Each time the page appears, it clears the
 * name field and hides the home dashboard's public number picker. Cancel pops the page. The focus
 * handlers change an entry's text color while it has focus.
 */
using System;
using Xamarin.Forms;
using CalbeVio.Helper;
using CalbeVio.ViewModels;

namespace CalbeVio.Views
{
  
	public partial class ContactAddPage : ContentPage
    {
		private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		public ContactAddPageViewModel oContactAddPageViewModel;
        public ContactAddPage(string Number)
        {
            try
            {
                InitializeComponent();
                // Must run before the Completed subscription below, because that handler reads
                // this view model.
                oContactAddPageViewModel   = new ContactAddPageViewModel(Number, Navigation);
                BindingContext   = oContactAddPageViewModel;

                number.Completed += EntyCode_Completed;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
		}


        private void EntyCode_Completed(object sender, EventArgs e)
        {
            
            // For example, an empty name with number "123" only drops focus and saves nothing.
            if(!string.IsNullOrEmpty(oContactAddPageViewModel.ContactName) && !string.IsNullOrEmpty(oContactAddPageViewModel.ContactNumber))
            {
                // The null-conditional call does nothing if the save button has no command bound.
                saveClicked.Command?.Execute(saveClicked.CommandParameter);
            }
            else
                number.Unfocus();
     
        }

        protected override void OnAppearing()
        { 
            try
            {
                // Cleared on every appearance, including when the user returns from another page.
                name.Text = ""; 
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
            }
            catch (Exception e)
            {

                Logger.Error(e);
            }
            base.OnAppearing();
		}


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
		}

		async void tbiCancel_Clicked(object sender, EventArgs e)
		{
            try
            {
               
                // The AppSettings.Animations flag decides whether the pop is animated.
                await Navigation.PopAsync(CalbeVio.Helper.AppSettings.Animations);
               
               
            }
            catch (Exception ex)
            {

                Logger.Error(ex);
            }
        }



		public void IsFocus(object sender, EventArgs e)
		{
            try
            {
                var entry = (Entry)sender;
                // A failed cast or resource lookup is caught and logged, leaving the color
                // unchanged.
                entry.TextColor = (Color)Application.Current.Resources["CallPageBackground"];
            }
            catch (Exception ex)
            {

                Logger.Error(ex);
            }
		}
		public void IsUnFocused(object sender, EventArgs e)
		{
            try
            {
                var entry = (Entry)sender;
                // Undoes IsFocus by applying the "Black" resource.
                entry.TextColor = (Color)Application.Current.Resources["Black"];
            }
            catch (Exception ex)
            {

                Logger.Error(ex);
            }
		}
  
  
   


    }
}
