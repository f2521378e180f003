/*
 * Part of a Xamarin.Forms page whose constructor builds its XAML layout; the class also holds one
 * NLog logger shared by every instance.
 */
using NLog;
using Xamarin.Forms;
using System.Timers;
using CalbeVio.ViewModels;
using System.Net.Mail;
using CalbeVio.CustomControls;
using Xamarin.Essentials;

namespace CalbeVio.Views
{
    public partial class LinkYourMobilePage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public LinkYourMobilePage()
        {
            // Loads the page's XAML markup; named elements from the markup stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
