/*
 * An organization's integer CreditBalance with a byte array Version.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class OrganizationCreditResource : HalResource
    {
        public long Id { get; set; }
        public int CreditBalance { get; set; }
        public byte[] Version { get; set; }
    }
}
