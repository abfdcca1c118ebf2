using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{

    /// <summary>
    /// Client implementation to request OrganizationCredit endpoints.
    /// </summary>
    public class OrganizationCreditClient : PrivoFenApiClient, IOrganizationCreditClient
    {
        /// <summary>
        /// Path segment appended after the organization id to address its credits.
        /// </summary>
        private const string CreditUri = "credits";

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizationCreditClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        public OrganizationCreditClient(IHalClientFactory halClientFactory) : base(halClientFactory)
        {
        }

        /// <inheritdoc />
        public Task<HalResponse<OrganizationCreditResource>> GetAsync(long organizationId)
        {
            // Credits are read through the organization route, so the organization id is the only
            // key needed.
            return HalClient
                .GetAsync<OrganizationCreditResource>($"v1/organizations/{organizationId}/{CreditUri}");
        }
    }
}
