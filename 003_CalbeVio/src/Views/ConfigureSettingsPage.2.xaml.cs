/*
 * Gives the XAML-compiled settings page a static NLog logger.
 */
using NLog;
using CalbeVio.Helper;
using CalbeVio.Models;

using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigureSettingsPage : ContentPage
    {
        /// <summary>
        /// Static, so all instances of the page share one logger, named after this class.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
