/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.MMSFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MMSUploadPreview : ContentPage
    {
        public MMSUploadPreview()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
