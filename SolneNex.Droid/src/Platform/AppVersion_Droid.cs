/*
 * Gives shared code the installed app's version name, read from the package manager, along with
 * fixed platform and store labels.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using SolneNex.Platform;

namespace SolneNex.Droid.Platform
{
    public class AppVersion_droid : IAppVersion
    {

        #region IAppVersion implementation

        public string GetVersion()
        {
            Context context = Application.Context;
            // Flags value 0 asks for the basic package info only, which is enough to read
            // VersionName.
            PackageInfo pinfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
            return pinfo.VersionName;
        }

        public string Platform
        {
            get { return "droid"; }
        }

        public string AppStoreName
        {
            get { return "The Play Store"; }
        }

        #endregion

    }
}
