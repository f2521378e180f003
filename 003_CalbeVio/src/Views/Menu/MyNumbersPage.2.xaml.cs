using DLToolkit.Forms.Controls;
using CalbeVio.Extensions;
using CalbeVio.Location.Repository;
using CalbeVio.Repository;
using CalbeVio.Services;
using CalbeVio.StringLiterals;
using CalbeVio.Styles;
using CalbeVio.Utils;
using CalbeVio.viewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using CalbeVio.CustomControls;
using CalbeVio.Utils.Exceptions;

namespace CalbeVio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyNumbersPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MyNumbersPage()
        {
            InitializeComponent();
        }
    }
}
