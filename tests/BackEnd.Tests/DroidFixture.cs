using System;
using System.IO;
using System.Threading;
using SolneNex.Droid;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// One device and one API stand-in for every test of the app, as the app keeps its API address
    /// for the whole process.
    /// </summary>
    [CollectionDefinition("Droid")]
    public class DroidCollection : ICollectionFixture<DroidFixture>
    {
    }

    /// <summary>
    /// Does Android's part: the device's storage is a temporary folder, the API is the stand-in,
    /// and each test starts a MainActivity as Android does.
    /// </summary>
    public sealed class DroidFixture : IDisposable
    {
        public DroidFixture()
        {
            Environment.SetEnvironmentVariable("PRIVOFEN_API_URL", Api.Http.BaseAddress.ToString());
            Device = Directory.CreateTempSubdirectory("device").FullName;
            Environment.SetEnvironmentVariable("HOME", Device);
        }

        public ApiFixture Api { get; } = new ApiFixture();
        public string Device { get; }

        public MainActivity Start()
        {
            var activity = new MainActivity();
            activity.PerformCreate(null);
            activity.PerformResume();
            WaitFor(activity.StartUpCheckDone);
            return activity;
        }

        public static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(25);
            if (!condition())
                throw new TimeoutException();
        }

        public void Dispose()
        {
            Api.Dispose();
            Directory.Delete(Device, true);
        }
    }
}
