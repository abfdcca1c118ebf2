/*
 * Declares the services the app expects each platform to supply: the stored login, app version,
 * device logging, file storage, PDF viewing and SQLite access, plus a row type used to list
 * tables.
 */
using System;
using SQLite;

namespace SolneNex.Platform
{
    /// <summary>
    /// The one login the app keeps on the device.
    /// </summary>
    public interface IAccountStore
    {
        string GetPassword();
        string GetUsername();
        void DeleteCredentials();
        void SaveCredentials(string username, string password);
    }

    /// <summary>
    /// GetVersion and Platform are sent in the start-up version status check, and AppStoreName
    /// appears in its messages.
    /// </summary>
    public interface IAppVersion
    {
        string GetVersion();
        string Platform { get; }
        string AppStoreName { get; }
    }

    /// <summary>
    /// App logs failed HAL requests through LogWarn, and PrivoFenAnalytics writes reported errors
    /// through LogError.
    /// </summary>
    public interface IDeviceLog
    {
        void LogInfo(string message);
        void LogWarn(string message);
        void LogError(string message);
    }

    public interface IFileStorage
    {
        string GetAppFilePath(string fileName);
        string GetCacheFilePath(string fileName);
        string GetSharedFilePath(string fileName);
        void SaveFile(string path, byte[] file);
        byte[] GetFile(string path);
        bool FileExists(string path);
        DateTime GetFileCreationTime(string path);
        void ClearCache();
        void ClearCache(DateTime lastAccessTime);
        void DeleteFile(string path);
        void CopyFile(string sourcePath, string destinationPath, bool overwrite);
    }

    public interface IPdfViewer
    {
        void View(string path);
    }

    public interface ISQLite
    {
        SQLiteAsyncConnection GetConnection(string sqliteFileName);
        string GetPath(string sqliteFileName);
        void TruncateAllTables(string sqliteFileName);
    }

    /// <summary>
    /// A row of sqlite_master as the table list reads it.
    /// </summary>
    public class Table
    {
        /// <summary>
        /// sqlite-net maps result columns to properties by name, so this property receives
        /// sqlite_master's name column.
        /// </summary>
        public string Name { get; set; }
    }
}
