using Xamarin.Forms;
using CalbeVio.Helpers;
using CalbeVio.ViewModels;
using CalbeVio.Resources;
using CalbeVio.Views.Popup;
using FFImageLoading.Transformations;
using CalbeVio.Controllers;
using CalbeVio.Enums;
using Acr.UserDialogs;
using Xamarin.Essentials;
using CalbeVio.Services.AppServices;
using NLog;
using CalbeVio.CustomControls;

namespace CalbeVio.Views.AddBraveto
{
    public partial class SearchNumberPage : ContentPage
    {     
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
