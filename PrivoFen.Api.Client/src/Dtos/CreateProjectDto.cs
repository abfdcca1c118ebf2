/*
 * Fields for creating a project: name and owner, customer contact, insurance claim, billing
 * details, notes by stage, drawing settings, tax rate and status. Value types are nullable, so
 * each can be left unset.
 */
using System;

namespace PrivoFen.Api.Client.Dtos
{
    public class CreateProjectDto
    {
        public string ProjectName { get; set; }
        public string Owner { get; set; }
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
        /// Organization and office ids are nullable longs, as in CreateEstimateTemplateDto.
        /// </summary>
        public long? OrganizationId { get; set; }
        public long? OfficeId { get; set; }
        /// <summary>
        /// Timestamps use DateTime rather than DateTimeOffset, so they carry no offset.
        /// </summary>
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        /// <summary>
        /// Version is raw bytes, unlike the string Version on the HAL resources.
        /// </summary>
        public byte[] Version { get; set; }
        public string Notes { get; set; }
        public bool? HasDrawing { get; set; }
        /// <summary>
        /// OverrideDrawingMeasurements also appears on MeasurementsDto.
        /// </summary>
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
        /// Billing fields mirror the customer ones. BillingCity sits after AdjusterEmail but
        /// belongs to this group.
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
        public double? ProjectTaxRate { get; set; }
        /// <summary>
        /// ProjectStatus is a nested ProjectStatusDto, not a plain value.
        /// </summary>
        public ProjectStatusDto ProjectStatus { get; set; }
    }
}
