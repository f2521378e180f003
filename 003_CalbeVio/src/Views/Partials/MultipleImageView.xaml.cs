/*
 * Xamarin.Forms content view whose layout comes from its paired XAML markup.
 */
using Xamarin.Forms;

namespace CalbeVio.Views.Partials
{
	public partial class MultipleImageView : ContentView
	{
		public MultipleImageView()
		{
			// Builds the XAML-declared children; named elements are null before this runs.
			InitializeComponent();
		}
	}
}
