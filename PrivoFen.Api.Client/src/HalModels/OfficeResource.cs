/*
 * Office settings: contact and company text, terms, a nullable float TaxRate and a set of nullable
 * bool switches.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class OfficeResource : HalResource
    {
        public long Id { get; set; }
        public string OfficeName { get; set; }
        public long OrganizationId { get; set; }
        public string Address { get; set; }
        public string Terms { get; set; }
        public string Logo { get; set; }
        /// <summary>
        /// TaxRate is a float, while ProjectResource.ProjectTaxRate is a double, so comparing or
        /// copying them converts between types.
        /// </summary>
        public float? TaxRate { get; set; }
        public string Pitchbook { get; set; }
        public string PreStartChecklist { get; set; }
        public string Type { get; set; }
        public string TermsExtended { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Each Hide flag and TaxMaterialsOnly is a nullable bool: null means the value was not
        /// given, which reading code must treat apart from false, for example with
        /// GetValueOrDefault().
        /// </summary>
        public bool? HideEstimateQty { get; set; }
        public bool? HideContractQty { get; set; }
        public bool? HideLineItemTotal { get; set; }
        public bool? HideTotalPrice { get; set; }
        public bool? HideSubtotalTaxes { get; set; }
        public bool? HideEstimateProjectName { get; set; }
        public bool? HideContractProjectName { get; set; }
        public bool? HideMaterialOrderProjectName { get; set; }
        public bool? HideImages { get; set; }
        public bool? HideLaborSummaryReport { get; set; }
        public bool? HideProjectSummaryReport { get; set; }
        public bool? HideFinancing { get; set; }
        public bool? HideMaterialPricing { get; set; }
        public bool? TaxMaterialsOnly { get; set; }
    }
}
