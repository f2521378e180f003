/*
 * Maps a file name to an integer resource id.
 */
namespace CalbeVio.Interfaces
{
    public interface IResourceId
    {
        int GetResourceId(string FileName);
    }
}
