/*
 * Holds the editable fields of a project as public settable properties, with the id, flag, scale,
 * rate and date fields nullable, so a field that was never set reads as null rather than as zero
 * or false. The System import is what brings in DateTime for UpdatedAt.
 */
using System;

namespace PrivoFen.Api.Client.Dtos
{
    /// <summary>
    /// Project update body. It omits the fields fixed at creation.
    /// </summary>
    public class UpdateProjectDto
    {
        /// <summary>
        /// Each string property starts as null when not set, and nothing here checks its length or
        /// format.
        /// </summary>
        public string ProjectName { get; set; }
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
        /// Being nullable, an office id of 0 stays distinct from one that was never given.
        /// </summary>
        public long? OfficeId { get; set; }
        /// <summary>
        /// Set by the caller. Nothing here fills it in.
        /// </summary>
        public DateTime? UpdatedAt { get; set; }
        /// <summary>
        /// Both drawing flags are nullable, so false and unset are separate states.
        /// </summary>
        public bool? HasDrawing { get; set; }
        public bool? OverrideDrawingMeasurements { get; set; }
        public double? Scalor { get; set; }
        public string PrivoFenImageUrl { get; set; }
        public string Notes { get; set; }
        public string NotesContract { get; set; }
        public string NotesDelivery { get; set; }
        public string NotesInstallation { get; set; }
        public string NotesPreStart { get; set; }
        public string CustomerPhone2 { get; set; }
        public string CustomerEmail { get; set; }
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
        /// A rate of 0 is a real value distinct from null, and the class sets no range on it.
        /// </summary>
        public double? ProjectTaxRate { get; set; }
        /// <summary>
        /// Null when the status is left unchanged.
        /// </summary>
        public ProjectStatusDto? ProjectStatus { get; set; }
    }
}
