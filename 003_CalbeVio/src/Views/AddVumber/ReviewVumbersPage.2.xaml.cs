/*
 * Declares one static NLog logger shared by every instance of this XAML-compiled page.
 */
using Acr.UserDialogs;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.Views.Menu;
using CalbeVio.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.AddVumber
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewVumbersPage : ContentPage
    {
        /// <summary>
        /// GetCurrentClassLogger names the logger after the enclosing class, so NLog rules can
        /// filter this page's messages by that name.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
