/*
 * A project record with customer, insurer and adjuster contact fields, separate billing contact
 * fields, several notes texts, status, map center and tax rate. Timestamps are DateTime?, Version
 * is a string, and OrganizationId and OfficeId are nullable longs.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectResource : HalResource
    {
        public string Id { get; set; }
        public string ProjectName { get; set; }
        public string ProjectOwner { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerState { get; set; }
        public string CustomerZip { get; set; }
        public string CustomerPhone { get; set; }
        public string InsurerName { get; set; }
        public string AdjusterName { get; set; }
        public string AdjusterContactNumber { get; set; }
        public string ClaimNumber { get; set; }
        public string ClaimsDeptContactNumber { get; set; }
        /// <summary>
        /// ProjectStatus is an enum here, while ProjectStatusResource carries the status as a
        /// string.
        /// </summary>
        public ProjectStatus ProjectStatus { get; set; }
        public long? OrganizationId { get; set; }
        public long? OfficeId { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public string Version { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// HasDrawing and OverrideDrawingMeasurements are nullable here, unlike the plain bool of
        /// that name on ProjectMeasurements, so null must be handled when copying between them.
        /// </summary>
        public bool? HasDrawing { get; set; }
        public bool? OverrideDrawingMeasurements { get; set; }
        public double? Scalor { get; set; }
        public string PrivoFenImageUrl { get; set; }
        public string NotesContract { get; set; }
        public string NotesDelivery { get; set; }
        public string NotesInstallation { get; set; }
        public string NotesPreStart { get; set; }
        public string CustomerPhone2 { get; set; }
        public string CustomerEmail { get; set; }
        /// <summary>
        /// Billing fields are separate from the customer fields, so each may hold different values
        /// or be left empty.
        /// </summary>
        public string BillingName { get; set; }
        public string BillingCompany { get; set; }
        public string BillingAddress { get; set; }
        public string BillingState { get; set; }
        public string BillingZip { get; set; }
        public string BillingPhone { get; set; }
        public string BillingPhone2 { get; set; }
        public string BillingEmail { get; set; }
        public string AdjusterEmail { get; set; }
        public string BillingCity { get; set; }
        /// <summary>
        /// ProjectTaxRate is a nullable double kept on the project itself, apart from the office's
        /// TaxRate.
        /// </summary>
        public double? ProjectTaxRate { get; set; }
        public double? MapCenterLat { get; set; }
        public double? MapCenterLon { get; set; }
    }
}
