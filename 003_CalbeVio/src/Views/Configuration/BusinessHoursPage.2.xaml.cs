/*
 * Gives the page one class-wide NLog logger and skips XAML compilation, so the page's markup is
 * parsed when the app runs rather than at build time.
 */
using System.Linq;
using NLog;
using CalbeVio.CustomControls;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoticeView = CalbeVio.CustomControls.NoticeView;
using VerticalStackLayout = CalbeVio.CustomControls.VerticalStackLayout;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class BusinessHoursPage : ContentPage
    {
        /// <summary>
        /// Static, so every instance of the page shares this one logger, which is named after the
        /// class.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();


    }
}
