using NLog;
using Xamarin.Forms;
using System.Timers;
using CalbeVio.Helpers;
using CalbeVio.Enums;
using CalbeVio.Services;
using CalbeVio.ViewModels;
using System.Net.Mail;
using CalbeVio.ViewModels.Chat;
using CalbeVio.CustomControls;
using CalbeVio.ViewModels.Models;
using Xamarin.Essentials;
using CalbeVio.ViewModels.ServerModels.ChatServerModels;
using CalbeVio.Views.ChatCreation;

namespace CalbeVio.Views
{
    public partial class LinkYourMobilePage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public LinkYourMobilePage()
        {
            InitializeComponent();
        }
    }
}
