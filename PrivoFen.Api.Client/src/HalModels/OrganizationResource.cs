/*
 * An organization with subscription data and a non-nullable OrganizationStatus;
 * SubscriptionExpires and SubscriptionExpired are both nullable and stored apart, and nothing here
 * keeps them in step.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class OrganizationResource : HalResource
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public DateTime? SubscriptionExpires { get; set; }
        public bool? SubscriptionExpired { get; set; }
        public bool? SketchServiceEnabled { get; set; }
        public bool? AddOnsDisabled { get; set; }
        public OrganizationStatus Status { get; set; }
    }
}
