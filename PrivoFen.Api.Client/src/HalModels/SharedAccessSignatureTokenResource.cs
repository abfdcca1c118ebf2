/*
 * A shared access signature URL with a non-nullable ExpirationDateTime.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class SharedAccessSignatureTokenResource : HalResource
    {
        public string Id { get; set; }
        public string SharedAccessSignatureUrl { get; set; }
        public DateTimeOffset ExpirationDateTime { get; set; }
    }
}
