/*
 * Supplies local file, download and log file paths.
 */
namespace CalbeVio.Interfaces
{
    public interface IFileHelper
    {
        string GetLocalFilePath(string FileName);

        string GetDownloadPath();

        string GetLogFilePath();
    }
}
