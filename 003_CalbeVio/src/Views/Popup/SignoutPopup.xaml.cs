/*
 * A popup page that loads its XAML and binds to a new SignoutPopupViewModel built from the
 * constructor's two flags.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using CalbeVio.ViewModels.PopupViewModel;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Popup
{
	/// <summary>
	/// SignoutPopup page
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SignoutPopup : PopupPage
	{
		public static SignoutPopupViewModel oSignoutPopupViewModel;
		public SignoutPopup (bool isActiveCall, bool quit = false)
		{
			InitializeComponent ();
			// The static field and BindingContext share one instance, and each new popup replaces
			// the static reference with its own view model.
			this.BindingContext = oSignoutPopupViewModel = new SignoutPopupViewModel (isActiveCall, quit);
		}
	}
}
