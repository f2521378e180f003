/*
 * A Xamarin.Forms content view whose layout is defined entirely in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.ViewModels.Configuration;
using Rg.Plugins.Popup.Extensions;

namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    // XAML: Views/Configuration/ContentViews/CallForwardingView/ChallengeCallers.xaml
    [XamlFilePath("Views/Configuration/ContentViews/CallForwardingView/ChallengeCallers.xaml")]
    public partial class ChallengeCallers : ContentView
    {
        /// <summary>
        /// Builds the XAML-declared elements; without this call the view stays empty.
        /// </summary>
        public ChallengeCallers() => InitializeComponent();
    }
}
