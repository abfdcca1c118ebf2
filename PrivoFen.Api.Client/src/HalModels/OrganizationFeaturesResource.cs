/*
 * Lists named feature switches for one organization; OrganizationFeatureResource is a plain name
 * and Enabled pair, not a HalResource.
 */
using System.Collections.Generic;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class OrganizationFeaturesResource : HalResource
    {
        public long OrganizationId { get; set; }
        public IList<OrganizationFeatureResource> Features { get; set; }
    }

    public class OrganizationFeatureResource
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
    }
}
