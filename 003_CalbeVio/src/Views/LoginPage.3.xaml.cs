/*
 * Declares the compiled-XAML login page and gives it its own class-named NLog logger.
 */
using NLog;
using CalbeVio.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
