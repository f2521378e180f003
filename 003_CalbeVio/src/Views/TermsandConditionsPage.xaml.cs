using Xamarin.Forms;
using CalbeVio.ViewModels;
using CalbeVio.Helper;
namespace CalbeVio.Views
{
using NLog; using System; using Acr.UserDialogs; using Xamarin.Forms.Xaml; [XamlCompilation (XamlCompilationOptions.Compile)] public partial class TermsandConditionsPage : ContentPage { public TermsandConditionsPageViewModel termsandConditionsPageViewModel; private static readonly Logger Logger = LogManager.GetCurrentClassLogger(); public TermsandConditionsPage() { try { InitializeComponent(); BindingContext = termsandConditionsPageViewModel = new TermsandConditionsPageViewModel(Navigation); webView.Navigating += webView_Navigating; webView.Navigated += webView_Navigated; } catch (Exception ex) { Logger.Error(ex); } } protected override void OnParentSet() { base.OnParentSet(); } private void webView_Navigated(object sender, WebNavigatedEventArgs e) { try { Utilities.HideUserDialog(); } catch (Exception ex) { UserDialogs.Instance.Toast("Exception " + ex); Utilities.HideUserDialog(); } } private void webView_Navigating(object sender, WebNavigatingEventArgs e) { } }
}
