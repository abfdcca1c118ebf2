/*
 * Carries one app platform and version with Depreciated and Expired flags; Id is a public field,
 * not a property like the rest.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class AppVersionStatusResource : HalResource
    {
        public int Id;
        public byte[] Version { get; set; }
        public string AppPlatform { get; set; }
        public string AppVersion { get; set; }
        public bool Depreciated { get; set; }
        public bool Expired { get; set; }
    }
}
