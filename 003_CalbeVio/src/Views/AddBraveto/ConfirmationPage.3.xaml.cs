/*
 * Code-behind for a page whose content comes entirely from its compiled XAML markup, loaded when
 * the page is constructed.
 */
using Plugin.ContactService.Shared;

using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;


using PhoneNumbers;

namespace CalbeVio.Views.AddBraveto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : ContentPage
    {
        public ConfirmationPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this
            // returns.
            InitializeComponent();
        }
    }
}
