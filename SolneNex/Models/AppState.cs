/*
 * Holds app-wide values: version statuses, static feature flags, the lifecycle status, and an
 * error reporter that writes to the device log.
 */
using System.Runtime.ExceptionServices;
using FreshMvvm;
using SolneNex.Platform;

namespace SolneNex.Models
{
    public enum AppVersionStatus
    {
        /// <summary>
        /// As the first member, Unknown is also the enum's default value, and App blocks a build
        /// whose status is Unknown.
        /// </summary>
        Unknown,
        Current,
        Deprecated,
        Expired
    }

    public static class FeatureFlags
    {
        public static bool AllowErrorsToCrashApp { get; set; }
        public static bool EstimatingEnabled { get; set; }

        /// <summary>
        /// Turns on EstimatingEnabled only and leaves AllowErrorsToCrashApp as it was.
        /// </summary>
        public static void EnsureAllFeaturesAreOn()
        {
            EstimatingEnabled = true;
        }
    }

    public static class AppLifeCycle
    {
        public enum AppStatus
        {
            Resumed,
            Paused
        }

        public static AppStatus Status { get; set; }
    }
}

namespace SolneNex
{
    /// <summary>
    /// Reports errors to the device log; when errors may crash the app, the error is thrown again.
    /// </summary>
    public class PrivoFenAnalytics
    {
        public static PrivoFenAnalytics Instance { get; } = new PrivoFenAnalytics();

        public void Report(System.Exception exception, string name)
        {
            Report(exception, name, null);
        }

        public void Report(System.Exception exception, string name, string detail)
        {
            // The message is the name, then the detail in parentheses when one is given, then the
            // full text of the exception.
            FreshIOC.Container.Resolve<IDeviceLog>().LogError($"{name}{(detail == null ? "" : " (" + detail + ")")}: {exception}");
            // ExceptionDispatchInfo rethrows the exception with its original stack trace.
            if (Models.FeatureFlags.AllowErrorsToCrashApp)
                ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
