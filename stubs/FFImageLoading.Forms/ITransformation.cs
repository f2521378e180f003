// Stand-in for FFImageLoading.Work.ITransformation (the FFImageLoading core library, Xamarin.FFImageLoading): what
// CachedImage.Transformations holds; the XAML fills that list with FFImageLoading.Transformations.CircleTransformation.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        /// <summary>Names the transformation (and its settings) among an image's transformations.</summary>
        string Key { get; }
    }
}
