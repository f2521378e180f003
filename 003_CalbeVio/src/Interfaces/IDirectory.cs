/*
 * File-system helper contract: creating, renaming and removing directories, saving image bytes to
 * a path, previewing a file, and resizing an image to given dimensions as bytes.
 */
using System;
namespace CalbeVio.Interfaces
 {
     public interface IDirectory
     {
         String CreateDirectory(String directoryName);

         void RemoveDirectory();

         String RenameDirectory(String oldDirectoryName, String newDirectoryName);

         void SaveImageFromByte(Byte[] imageByte, String filePath);

        void PreviewFile(string directory, string filePath);

        byte[] ResizeImage(string imagePath, float width, float height);
    }
}
