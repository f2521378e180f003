/*
 * Builds one ring-count cell for the voicemail page: a grid that stacks a circle image under a
 * centered label showing the item's RingCount. Data triggers on the item's BoolImage switch both
 * children together, giving a blue circle and white text for true and a gray circle and black text
 * for false. Styles, font size and colors are looked up in page resources first, then application
 * resources. Tapping the label runs the list's RingCountCommand for that item.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using CalbeVio.CustomControls;
using CalbeVio.Models;
using CalbeVio.ViewModels.Configuration;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VoiceMailPage : ContentPage
	{
		public VoiceMailPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Returns the page's own entry for the key if there is one, otherwise the application's,
		/// and null when neither dictionary holds the key.
		/// </summary>
		private object FindStaticResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}

		private View CreateRingCountItem ()
		{
			var grid = new Grid
			{
				RowSpacing = 0d,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var image = new SvgCachedImage
			{
				Style = (Style)FindStaticResource ("RingCountImage")
			};

			// Each child gets a pair of triggers on BoolImage, one for "True" and one for "False",
			// so one setter applies whenever the value is true or false.
			var selectedImageTrigger = new DataTrigger (typeof (SvgCachedImage))
			{
				Binding = new Binding ("BoolImage"),
				Value = "True"
			};
			selectedImageTrigger.Setters.Add (new Setter
			{
				Property = CachedImage.SourceProperty,
				Value = new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString ("resource://CalbeVio.Resource.ic_blue_circle.svg")
			});
			image.Triggers.Add (selectedImageTrigger);

			var unselectedImageTrigger = new DataTrigger (typeof (SvgCachedImage))
			{
				Binding = new Binding ("BoolImage"),
				Value = "False"
			};
			unselectedImageTrigger.Setters.Add (new Setter
			{
				Property = CachedImage.SourceProperty,
				Value = new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString ("resource://CalbeVio.Resource.ic_gray_circle.svg")
			});
			image.Triggers.Add (unselectedImageTrigger);

			// The image goes in first, so the label added later in the same cell draws over the
			// circle.
			grid.Children.Add (image);

			var label = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = (double)FindStaticResource ("LargeFontSize")
			};
			label.SetBinding (Label.TextProperty, "RingCount");

			var selectedTextTrigger = new DataTrigger (typeof (Label))
			{
				Binding = new Binding ("BoolImage"),
				Value = "True"
			};
			selectedTextTrigger.Setters.Add (new Setter
			{
				Property = Label.TextColorProperty,
				Value = FindStaticResource ("White")
			});
			label.Triggers.Add (selectedTextTrigger);

			var unselectedTextTrigger = new DataTrigger (typeof (Label))
			{
				Binding = new Binding ("BoolImage"),
				Value = "False"
			};
			unselectedTextTrigger.Setters.Add (new Setter
			{
				Property = Label.TextColorProperty,
				Value = FindStaticResource ("Black")
			});
			label.Triggers.Add (unselectedTextTrigger);

			var tapGesture = new TapGestureRecognizer ();
			// The command is bound through horizontalListView's context because the cell's own
			// binding context is the item; "." passes that item as the parameter.
			tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.RingCountCommand", source: horizontalListView));
			tapGesture.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			label.GestureRecognizers.Add (tapGesture);

			grid.Children.Add (label);

			return grid;
		}
	}
}
