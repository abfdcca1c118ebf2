/*
 * Gathers the items of a paged HAL collection from the given page onward by following "next"
 * links, in the same way as ResourcePage.GetRemainingPages but as an extension on
 * PagedResource<T>.
 */
using Hali.Pcl;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client
{
    public static class PagingExtensions
    {
        public static async Task<IList<T>> GetAllPagesAsync<T>(this PagedResource<T> pagedResource, string embeddedKey)
            where T : HalResource
        {
            string key = $"e:{embeddedKey}";
            // Without the "e:" key on the first page it returns an empty list and makes no
            // request.
            if (pagedResource.Embedded.GetEmbeddedOrDefault(key) == null)
                return new List<T>();

            List<T> results = pagedResource.Embedded.GetEmbeddedOrDefault(key).Cast<T>().ToList();

            HalLink nextRef = pagedResource.Links.GetFirstLinkOrDefault("next");
            while (nextRef != null)
            {
                PagedResource<T> nextPage = (await nextRef.Follow().GetAsync<PagedResource<T>>()).HalResource;
                // A page missing the key ends the walk with the items gathered so far; any later
                // pages are not fetched.
                if (nextPage.Embedded.GetEmbeddedOrDefault(key) != null)
                {
                    results.AddRange(nextPage.Embedded.GetEmbeddedOrDefault(key).Cast<T>());
                    nextRef = nextPage.Links.GetFirstLinkOrDefault("next");
                }
                else
                {
                    break;
                }
            }

            return results;
        }
    }
}
