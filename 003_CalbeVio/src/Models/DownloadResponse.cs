namespace CalbeVio.Models
{
    /// <summary>
    /// A file of a message being downloaded: the folder and name it is saved under, and the
    /// address it comes from.
    /// </summary>
    public class DownloadResponse
    {
        public string DirectoryName { get; set; }

        public string FileName { get; set; }

        public string Url { get; set; }
    }
}
