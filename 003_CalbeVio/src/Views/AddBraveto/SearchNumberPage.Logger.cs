/*
 * Gives the search number page one static logger, named after its class and shared by every
 * instance.
 */
using Xamarin.Forms;
using CalbeVio.ViewModels;
using CalbeVio.Views.Popup;
using FFImageLoading.Transformations;
using Acr.UserDialogs;
using Xamarin.Essentials;
using NLog;
using CalbeVio.CustomControls;

namespace CalbeVio.Views.AddBraveto
{
    public partial class SearchNumberPage : ContentPage
    {     
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
