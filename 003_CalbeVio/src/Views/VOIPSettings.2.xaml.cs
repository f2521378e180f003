using Acr.UserDialogs;
using CalbeVio.CustomControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.ViewModels;
using Rg.Plugins.Popup.Extensions;
using FFImageLoading.Svg.Forms;
using CalbeVio.Interfaces;
using GalaSoft.MvvmLight.Messaging;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VOIPSettings : ContentPage, IView
    {
    }
}
