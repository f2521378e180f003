/*
 * Implements the IDirectory service on Android. One base folder is chosen when an instance is
 * created, and every folder path is built from it: subfolders are created, renamed and cleared
 * under it. It also scales images down to PNG bytes, asks the media scanner to index a file, and
 * opens a file in another app through a FileProvider content URI. Each public method catches its
 * own exceptions, logs them through NLog, and then returns null, an empty array or nothing instead
 * of throwing.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Webkit;
using AndroidX.Core.Content;
using NLog;
using Xamarin.Forms;
using Android.Widget;
using Plugin.CurrentActivity;
using CalbeVio.Interfaces;

namespace CalbeVio.Droid.Classes
{
    public class DirectoryHelper : IDirectory
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// On API 29 and above this uses the first app-specific external media directory, or a
        /// fixed path when no activity is tracked or it reports none. Older versions use the root
        /// of shared external storage. It is evaluated once per instance and is publicly writable.
        /// </summary>
        public string documentBasePath = ((int)Android.OS.Build.VERSION.SdkInt >= 29 )
                ? CurrentContext != null && CurrentContext.GetExternalMediaDirs() != null && CurrentContext.GetExternalMediaDirs().Length != 0 ? CurrentContext.GetExternalMediaDirs()[0].ToString() : "/storage/emulated/0/Android/media/com.braveto.android"
                : Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

        /// <summary>
        /// This is the activity tracked by the CurrentActivity plugin. It can be null before any
        /// activity exists, which is why the base-path choice checks it first.
        /// </summary>
        private static Context CurrentContext => CrossCurrentActivity.Current.Activity;

        public string CreateDirectory(string directoryName)
        {
            try
            {
                string path = System.IO.Path.Combine(documentBasePath, directoryName);
                // The folder is created only when it is missing, so repeated calls return the same
                // path whether or not it already existed.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Null signals an exception to callers.
                return null;
            }
        }

        /// <summary>
        /// Deletes every subfolder of the base path recursively but leaves files directly in the
        /// base folder. An exception partway through ends the loop and leaves the remaining folders
        /// in place.
        /// </summary>
        public void RemoveDirectory()
        {
            try
            {
                var directory = new DirectoryInfo(documentBasePath);

                foreach (var dir in directory.GetDirectories())
                {
                    dir.Delete(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public string RenameDirectory(string oldDirectoryName, string newDirectoryName)
        {
            try
            {
                // A null or empty name returns an empty string, which is distinct from the null
                // returned when an exception occurs.
                if (string.IsNullOrEmpty(oldDirectoryName) || string.IsNullOrEmpty(newDirectoryName)) return "";
                string pathToOldFolder = System.IO.Path.Combine(documentBasePath, oldDirectoryName);
                string pathToNewFolder = System.IO.Path.Combine(documentBasePath, newDirectoryName);

                // When the old folder is missing nothing is moved, yet the new path is still
                // returned. If the target already exists, Directory.Move throws and the method
                // returns null.
                if (Directory.Exists(pathToOldFolder))
                {
                    Directory.Move(pathToOldFolder, pathToNewFolder);
                }
                return pathToNewFolder;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Broadcasts a media-scanner request for the file at path through the tracked activity. If
        /// no activity is tracked, the resulting exception is caught and logged.
        /// </summary>
        public void SaveImageFromByte(byte[] imageByte, string path)
        {
            try
            {
                Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                mediaScanIntent.SetData(Android.Net.Uri.FromFile(new Java.IO.File(path)));
                CurrentContext.SendBroadcast(mediaScanIntent);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public byte[] ResizeImage(string imagePath, float width, float height)
        {

            try
            {
                BitmapFactory.Options opt = new BitmapFactory.Options() { InPurgeable = true };
                // DecodeFile returns null for a file it cannot decode. CreateImage then fails on
                // that null and returns null, so callers can receive either null or an empty array
                // on failure.
                Bitmap originalImage = BitmapFactory.DecodeFile(imagePath, opt);
                return CreateImage(originalImage, width, height);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return Array.Empty<byte>();
            }
        }

        /// <summary>
        /// Fits the bitmap to the box by setting its longer side to the matching box side and
        /// scaling the other side by the same ratio. For example, a 3000x4000 image in a 600x600
        /// box gives a ratio of 4000/600 ≈ 6.67, which produces 450x600. Square images take the
        /// width branch, and smaller images are scaled up.
        /// </summary>
        private byte[] CreateImage(Bitmap bitmap, float width, float height)
        {
            float actualHeight = 0, actualWidth = 0;
            try
            {
                int imageHeight = bitmap.Height;
                int imageWidth = bitmap.Width;
                Bitmap scaledBitmap;
                if (imageHeight > imageWidth)
                {
                    actualHeight = height;
                    float ratio = imageHeight / height;
                    actualWidth = (imageWidth / ratio);
                }
                else
                {
                    actualWidth = width;
                    float ratio = imageWidth / width;
                    actualHeight = (imageHeight / ratio);
                }
                // The casts truncate toward zero, so fractional sizes round down.
                scaledBitmap = Bitmap.CreateScaledBitmap(bitmap, (int)actualWidth, (int)actualHeight, true);
                // The source bitmap is recycled here, so callers must not use it afterwards.
                bitmap.Recycle();
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    // PNG is lossless, so the quality value has no effect on the output.
                    scaledBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
                    scaledBitmap.Recycle();
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
        }

        public void PreviewFile(string directory, string filePath)
        {
            try
            {
                Java.IO.File file = new Java.IO.File(filePath);
                file.SetReadable(true);

                string contentType = "";
                string extension = System.IO.Path.GetExtension(filePath);

                switch (extension.ToLower())
                {
                    case ".txt":
                        contentType = @"text/plain";
                        break;

                    case ".doc" or ".docx":
                        contentType = @"application/msword";
                        break;

                    case ".pdf":
                        contentType = @"application/pdf";
                        break;

                    case ".xls" or ".xlsx":
                        contentType = @"application/vnd.ms-excel";
                        break;

                    case ".jpg" or ".jpeg" or ".png":
                        contentType = @"image/jpeg";
                        break;

                    default:
                        contentType = @"*/*";
                        break;
                }


                // The authority is the package name plus ".fileprovider" and must match a declared
                // FileProvider. Otherwise GetUriForFile throws, and the outer catch only logs the
                // error.
                Android.Net.Uri android_uri =
                    FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", file);

                Intent intent = new Intent(Intent.ActionView);
                // NewTask allows starting from a context that may not be an activity.
                // GrantReadUriPermission lets the receiving app read the content URI.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);

                //Get MimiType From mimiTypeMap Class
                String mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeTypeMap.GetFileExtensionFromUrl(android_uri.ToString()).ToLower());
                // The type comes from the URI's extension. An extension that MimeTypeMap does not
                // know gives a null type.
                intent.SetDataAndType(android_uri, mimeType);
                // A failure to start a viewer shows a toast to the user, while failures before
                // this point are only logged.
                try
                {
                    Forms.Context.StartActivity(intent);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    Toast.MakeText(Forms.Context, "No Application Available to View this file", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
