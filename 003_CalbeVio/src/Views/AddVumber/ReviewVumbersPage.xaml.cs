/*
 * Compiled XAML page whose constructor builds its controls, then binds them to the view model
 * reached through the app's search number page; any failure is logged rather than thrown.
 */
using FFImageLoading.Transformations;
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.AddVumber
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/Add Vumber/ReviewVumbersPage.xaml")]
    public partial class ReviewVumbersPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public ReviewVumbersPage()
        {
            try
            {
                InitializeComponent();
                BindingContext = App.Instance.oSearchNumberPage.oSearchNumberPageViewModel;
            }
            catch (Exception ex)
            {
                // If construction fails, the page is still returned, possibly without a binding
                // context.
                Logger.Error(ex);
            }
        }
    }
}
