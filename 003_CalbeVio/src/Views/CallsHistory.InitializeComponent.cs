/*
 * Connects the call history page to its XAML at runtime. The markup is loaded onto the page first.
 * Then each named element (ribbon, player labels, volume slider, history list, and the call, text
 * and block icons) is looked up by its name and stored in a field.
 */
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using FFImageLoading.Svg.Forms;
using Plugin.DeviceInfo;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallsHistory : ContentPage, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The lookups must come after LoadFromXaml, because the named elements exist in the page's
        /// name scope only once the markup has been loaded.
        /// </summary>
        private void __InitComponentRuntime(){
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::CalbeVio.Views.CallsHistory));
            // Each lookup casts to the stated control type, so it fails if the element with that
            // name has a different type in the markup.
            callHistoryRibbon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CalbeVio.CustomControls.RibbonView>(this, "callHistoryRibbon");
lblPosition = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblPosition");
sliderVolume = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Slider>(this, "sliderVolume");
lblDuration = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblDuration");
listHistory = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::CalbeVio.CustomControls.ListScrollEvent>(this, "listHistory");
BlockNumberGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "BlockNumberGrid");
callIcon1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "callIcon1");
textIcon1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "textIcon1");
callIcon2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "callIcon2");
textIcon2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "textIcon2");
blockIcon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "blockIcon");
        }
    }
}
