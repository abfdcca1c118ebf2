/*
 * Requests a shared access signature token for one rendering of a document by POSTing to
 * v2/documents/{documentId}/renderings/{renderingId}/sharedaccesstokens.
 */
using System.Threading;
using System.Threading.Tasks;
using HalClient;
using Newtonsoft.Json;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients {
    public class DocumentClient : PrivoFenApiClient, IDocumentClient {
        public DocumentClient(IHalClientFactory halClientFactory) : base(halClientFactory) { }

        public Task<HalResponse<SharedAccessSignatureTokenResource>> CreateSharedAccessSignatureTokenAsync(string documentId, string renderingId, CancellationToken token) {
            // The ids go into the path as given, with no encoding. new object() supplies an empty
            // request body, and token can cancel the call.
            return HalClient.PostAsync<SharedAccessSignatureTokenResource>("v2/documents/" + documentId + "/renderings/" + renderingId + "/sharedaccesstokens", new object(), token);
        }
    }
}
