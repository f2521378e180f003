// Stand-in for the XAML namespace http://sharpnado.com of Sharpnado.CollectionView: the app's XAML reaches
// DraggableViewCell through it.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.CollectionView.RenderedViews")]
