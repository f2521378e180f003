/*
 * Groups upper-case, dot-prefixed file extensions by media kind and builds one combined list from
 * them.
 */
using System.Linq;

namespace CalbeVio.Helper
{
    public class MediaFile
    {
        public MediaFile() { }

        public static string[] ImageFormat = new string[] {
            ".PNG",
            ".JPEG",
            ".JPG",
            ".ICO",
            ".BMP",
            ".DIP"
        };

        public static string[] OtherImageFormat = new string[] {
            ".GIF"
        };


        public static string[] VideoFormat = new string[] {
            ".3GP",
            ".H263",
            ".H264",
            ".MP4",
            ".M4V" };


        public static string[] AudioFormat = new string[] {
            ".AMR",
            ".3GA",
            ".M4A",
            ".M4P",
            ".M4B",
            ".M4R",
            ".MP3",
            ".WAV" };
        public static string[] ContactsFormat = new string[] {
            ".VCF",
        };

        /// <summary>
        /// Static initializers run in textual order, so this line must stay below the arrays it
        /// joins, or they would still be null. Union drops duplicates, and the result is a copy
        /// made at type initialization that later edits to the other arrays do not reach.
        /// </summary>
        public static string[] AllFormat = ImageFormat.Union(OtherImageFormat).Union(VideoFormat).Union(AudioFormat).Union(ContactsFormat).ToArray();
    }
}
