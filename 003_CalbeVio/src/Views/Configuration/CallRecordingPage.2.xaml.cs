/*
 * Code-behind for a Xamarin.Forms page; its constructor only builds the layout from compiled XAML.
 */
using NLog;
using CalbeVio.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CallRecordingPage : ContentPage
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public CallRecordingPage()
		{
			// Creates the controls declared in the XAML.
			InitializeComponent();
		}
	}
}
