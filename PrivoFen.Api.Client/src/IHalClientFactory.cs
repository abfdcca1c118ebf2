/*
 * Abstraction the API clients call to obtain an IHalClient on each use.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client
{
    public interface IHalClientFactory
    {
        IHalClient Create();
    }
}
