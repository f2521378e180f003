/*
 * Draws a border around the inner frame of the native SearchView behind every SearchBar.
 * OnElementPropertyChanged copies BorderColor and BorderWidth from the SearchBarBarColor element
 * into fields, and OnLayout reads those fields on every layout pass to build a stroked background,
 * so the border shows the values from the last property change before layout. Until a change
 * arrives, the border is transparent and 1 pixel wide.
 */
using System;
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

using CalbeVio.CustomControls;
using CalbeVio.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using NLog;

using Color = Android.Graphics.Color;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(SearchBar), typeof(CustomSearchbarRenderer))]
namespace CalbeVio.Droid.Renderers
{
    class CustomSearchbarRenderer : SearchBarRenderer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays transparent until a property change supplies a color, so by default no border is
        /// visible.
        /// </summary>
        private Color BorderColor = Color.Transparent;
        private int BorderWidth = 1;

        public CustomSearchbarRenderer() { }
        public CustomSearchbarRenderer(Context context) : base(context) { }
        public CustomSearchbarRenderer(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>
        /// Both values are refreshed on any property change, not just border ones.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            try {
                // A SearchBar that is not a SearchBarBarColor makes this cast throw; the exception
                // is logged and the fields keep their defaults.
                var viewCell = (SearchBarBarColor)sender;
                
                BorderColor = viewCell.BorderColor.ToAndroid(); 
                
                // Check if it's not default
                if (viewCell.BorderWidth != 0)
                    BorderWidth = viewCell.BorderWidth;
                
            }         
            catch (Exception ex) { Logger.Error(ex); }
        }
        /// <summary>
        /// The border is applied here rather than at element creation, so it is rebuilt with the
        /// current field values on each layout pass.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            try {
                

                if (this.Control != null)
                {
                    var control = Control;
                    if (control.Iconified)
                        control.Iconified = true;
                    // Keeps the search field expanded instead of collapsing it to an icon.
                    control.SetIconifiedByDefault(false);

                    int closeID = Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
                    View close = control.FindViewById(closeID);
                    

                    int searchIconID = Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                    View searchIcon = control.FindViewById(searchIconID);
                }
                


                // Walks the native SearchView's children by index 0, then 2, then 1 to reach the
                // frame holding the text box; if the hierarchy differs, 'as' gives null, the next
                // call throws, and the exception is logged with no border drawn.
                var layout = (this.Control.GetChildAt(0) as LinearLayout); //Layout
                layout = layout.GetChildAt(2) as LinearLayout; //HorizontalLayout
                layout = layout.GetChildAt(1) as LinearLayout; //Frameback


                // A new drawable with only a stroke set is made on each pass, so the frame gets no
                // fill.
                var gd = new GradientDrawable();
                gd.SetStroke(BorderWidth, BorderColor);
                layout.Background = gd;

                var searchBar = layout.GetChildAt(0) as AutoCompleteTextView; //the Searchbar


            }
            catch (Exception ex) { Logger.Error(ex); }
        }
    }
}
