/*
 * Maps file names onto three locations: the app's personal folder, a cache subfolder, and the
 * public Downloads folder. It also reads, writes, copies and deletes files, and clears the cache.
 * All cache access goes through GetCacheDirectory, which creates the subfolder when it is missing.
 * Most methods reject null or empty names and paths with ArgumentException before touching the
 * disk.
 */
using System;
using System.IO;
using SolneNex.Platform;
using Android.App;
using Android.OS;

namespace SolneNex.Droid.Platform
{
	public class FileStorage_droid: IFileStorage
	{
        /// <summary>
        /// These characters are removed only from names placed in the shared Downloads folder.
        /// </summary>
        private char[] InvalidFileNameCharacters { get; }

        public FileStorage_droid()
		{
            InvalidFileNameCharacters = "?:\"*|/\\<>".ToCharArray();
		}

		#region IFileStorage implementation

		public string GetAppFilePath(string fileName)
		{
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty", nameof(fileName));
            }

            // The personal special folder is the app's own storage, so these paths are not visible
            // to other apps.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), fileName);
		}

        public string GetCacheFilePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty", nameof(fileName));
            }

            return Path.Combine(GetCacheDirectory(), fileName);
        }

        public string GetSharedFilePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty", nameof(fileName));
            }
            // We clean the filename to avoid any errors with invalid characters
            fileName = string.Join("", fileName.Split(InvalidFileNameCharacters));
            // Split on every listed character and join with no separator, which deletes them. For
            // example "a:b?.pdf" becomes "ab.pdf".
            return Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath, fileName);
        }

        public void SaveFile(string path, byte[] file)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty", nameof(path));
            }

            // An empty byte array is rejected, so a zero-length file is never written.
            if (file.Length == 0)
            {
                throw new ArgumentException("file is empty", nameof(file));
            }
            
            // WriteAllBytes replaces any existing file at the path.
            File.WriteAllBytes(path, file);
        }

        public byte[] GetFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty", nameof(path));
            }
            
            return File.ReadAllBytes(path);
        }

        public bool FileExists(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty", nameof(path));
            }
            
            return File.Exists(path);
        }

        public DateTime GetFileCreationTime(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty", nameof(path));
            }

            // File.GetCreationTime returns local time, so compare it with local DateTime values.
            return File.GetCreationTime(path);
        }

        public void ClearCache()
        {
            foreach (var filePath in Directory.GetFiles(GetCacheDirectory()))
            {
                File.Delete(filePath);
            }
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        /// <summary>
        /// Files last accessed at or before the cutoff are deleted. Files accessed after it are
        /// kept.
        /// </summary>
        public void ClearCache(DateTime lastAccessTime)
        {
            foreach (var filePath in Directory.GetFiles(GetCacheDirectory()))
            {
                if (File.GetLastAccessTime(filePath) <= lastAccessTime)
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Creating the folder on demand means callers always get a directory that exists, even
        /// after the system has cleared the cache.
        /// </summary>
        private static string GetCacheDirectory()
        {
            string path = Path.Combine(Application.Context.CacheDir.Path, "OrcaCache");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// When overwrite is false, File.Copy throws if the destination already exists.
        /// </summary>
        public void CopyFile(string sourcePath, string destinationPath, bool overwrite)
        {
            File.Copy(sourcePath, destinationPath, overwrite);
        }

        #endregion
    }
}
