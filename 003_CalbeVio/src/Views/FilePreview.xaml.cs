/*
 * Code-behind for a carousel page that previews files, bound to the chat page's view model so both
 * share the same preview items. When the carousel reaches position 1, it sets the first item's
 * IsSVGorGIF flag. Exceptions are logged, not rethrown.
 */
using NLog;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilePreview : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public FilePreview()
        {
            try
            {
                InitializeComponent();
                // If the chat page or its view model is missing, the exception is logged and the
                // page stays without a binding context.
                BindingContext = App.Instance.oChatPage.oChatPageViewModel;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private void filePreviewCarousel_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            try
            {
                if (e.CurrentPosition == 1)
                {
                    if (App.Instance.oChatPage?.oChatPageViewModel?.PreviewItems != null)
                    {
                        // A count above one guarantees index 0 exists. The flag only ever goes
                        // from false to true here.
                        if (App.Instance.oChatPage?.oChatPageViewModel?.PreviewItems.Count > 1 && !App.Instance.oChatPage.oChatPageViewModel.PreviewItems[0].IsSVGorGIF)
                        {
                            App.Instance.oChatPage.oChatPageViewModel.PreviewItems[0].IsSVGorGIF = true;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                Logger.Error(ee);
            }
        }
    }
}
