/*
 * A sketch order as returned: location, request and completion times, costs, notes, and status and
 * report type as strings. It also nests the requester, owner and organization resources and
 * carries a string Version.
 */
using System;
using Hali.Pcl;
using PrivoFen.Api.Client.HalModels.ProjectDrawing;

namespace PrivoFen.Api.Client.HalModels {
    public class SketchOrderResource : HalResource
    {
        public long Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        /// <summary>
        /// Several names keep lower-case inner words, such as Organizationid and Requesteddate.
        /// Match them as written when mapping.
        /// </summary>
        public long? Organizationid { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public DateTimeOffset? Requesteddate { get; set; }
        public DateTimeOffset? Completeddate { get; set; }
        public double? Cost { get; set; }
        public string Notes { get; set; }
        public string Projectname { get; set; }
        public string Adminnotes { get; set; }
        public double? Initialcost { get; set; }
        /// <summary>
        /// Status and report type arrive as strings, whereas the order DTOs send a
        /// SketchReportTypeDto.
        /// </summary>
        public string SketchOrderStatus { get; set; }
        public string SketchReportType { get; set; }
        /// <summary>
        /// These user ids sit beside the nested Requester and Owner profiles.
        /// </summary>
        public int RequesterUserId { get; set; }
        public int OwnerUserId { get; set; }
        public UserProfileResource Requester { get; set; }
        public UserProfileResource Owner { get; set; }
        public OrganizationResource Organization { get; set; }
        public string Version { get; set; }
    }
}
