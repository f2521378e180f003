/*
 * Defines a Xamarin.Forms page that loads its XAML layout when constructed.
 */
using NLog;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class BlockedCallersListPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public BlockedCallersListPage()
        {
            // Creates the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
