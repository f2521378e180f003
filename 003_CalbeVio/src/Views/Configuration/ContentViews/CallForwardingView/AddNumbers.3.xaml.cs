/*
 * Loads this view's XAML markup at run time and binds its one named element to a field.
 * InitializeComponent hands off to __InitComponentRuntime, which parses the markup onto this
 * instance and then looks up the named collection view.
 */
namespace CalbeVio.Views.Configuration.ContentViews.CallForwardingView
{
    using FFImageLoading;
    using FlowListView;
    using PhoneNumbers;
    using Plugins.ContactService.Shared;
    using Plugins.InputKit.Shared.Controls;
    using Sharpnado.CollectionView.RenderedViews;
    using CalbeVio.Models;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNumbers : ContentView
    {
        private void InitializeComponent()
        {
            this.__InitComponentRuntime();
        }
    }
    
    public partial class AddNumbers : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// Stays unset until initialization runs.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Sharpnado.CollectionView.RenderedViews.CollectionView DragdropListview;
        
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::CalbeVio.Views.Configuration.ContentViews.CallForwardingView.AddNumbers));
            // This lookup relies on the name scope that the load above creates, so it must come
            // after it.
            DragdropListview = this.FindByName<Sharpnado.CollectionView.RenderedViews.CollectionView>("DragdropListview");
        }
    }
}
