/*
 * Declares one call that asks for a shared access signature token for a document rendering, with
 * cancellation support.
 */
using System.Threading;
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{
    public interface IDocumentClient
    {
        Task<HalResponse<SharedAccessSignatureTokenResource>> CreateSharedAccessSignatureTokenAsync(string documentId, string renderingId, CancellationToken token);
    }
}
