/*
 * Builds a Xamarin.Forms page from its XAML markup and keeps one NLog logger shared by every
 * instance.
 */
using DLToolkit.Forms.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using CalbeVio.CustomControls;

namespace CalbeVio.Views.Menu
{
    public partial class MyNumbersPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MyNumbersPage()
        {
            // Named XAML elements stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
