/*
 * Forwards shared-code log messages to Android logcat at info, warning and error level, all under
 * one fixed tag so they can be filtered together.
 */
using Android.Util;
using SolneNex.Platform;

namespace SolneNex.Droid.Platform
{
    public class DeviceLog_droid: IDeviceLog
    {
        #region IDeviceLog implementation

        public void LogInfo(string message)
        {
            Log.Info("PrivoFen", message);
        }

        public void LogWarn(string message)
        {
            Log.Warn("PrivoFen", message);
        }

        public void LogError(string message)
        {
            Log.Error("PrivoFen", message);
        }

        #endregion
    }
}
