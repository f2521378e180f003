/*
 * Xamarin.Forms page whose constructor only loads its layout from the paired XAML.
 */
using FFImageLoading.Svg.Forms;
using NLog;
using CalbeVio.CustomControls;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class BlockedCallersListPage : ContentPage
    {
        public BlockedCallersListPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
