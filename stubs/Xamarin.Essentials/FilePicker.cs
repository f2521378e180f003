// Stand-in for Xamarin.Essentials' FilePicker.PickAsync(): the phone's file picker is a dialog on the device, answered with
// the path of the file to pick (`answer PATH`); the back button cancels the pick (null, as the real picker gives).
using System.IO;
using System.Threading.Tasks;
using DeviceHub;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        /// <summary>The file the user picks, or null when the pick is cancelled; the file must exist.</summary>
        public static async Task<FileResult> PickAsync()
        {
            var path = await Phone.Ask("filepicker", "Pick a file", "answer with the file's path; back cancels", null);
            if (string.IsNullOrWhiteSpace(path))
                return null;
            path = Path.GetFullPath(path.Trim());
            if (!File.Exists(path))
                throw new FileNotFoundException("The picked file does not exist.", path);
            return new FileResult(path);
        }
    }
}
