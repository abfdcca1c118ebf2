/*
 * PagedResource carries one page of a HAL collection with its counts; ResourcePage wraps it with
 * the embedded key its items sit under, read as "e:" plus that key and cast to T. Later pages are
 * fetched one at a time by following each page's "next" link.
 */
using Hali.Pcl;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrivoFen.Api.Client.HalModels
{
    public class PagedResource<T> : HalResource
        where T : HalResource
    {
        public int TotalResults { get; set; }
        public int TotalPages { get; set; }
        public int Page { get; set; }
        public ResourcePage<T> ResourcePage { get; set; }
    }

    public class ResourcePage<T> where T : HalResource
    {
        private readonly string _embeddedKey;

        public ResourcePage(PagedResource<T> pagedResource, string embeddedKey)
        {
            PagedResource = pagedResource;
            _embeddedKey = embeddedKey;
        }

        public PagedResource<T> PagedResource { get; }

        private string TemplatedKey { get { return $"e:{_embeddedKey}"; } }

        /// <summary>
        /// Reads only the page already loaded, with no request; gives an empty array when the key
        /// is missing.
        /// </summary>
        public IList<T> GetPageData()
        {
            return PagedResource.Embedded.GetEmbeddedOrDefault(TemplatedKey)?.Cast<T>().ToArray() ?? new T[0];
        }

        /// <summary>
        /// Fetches one page ahead and returns null at the last page; the new ResourcePage reuses
        /// the same embedded key.
        /// </summary>
        public async Task<ResourcePage<T>> GetNextPageAsync()
        {
            var nextRef = PagedResource.Links.GetFirstLinkOrDefault("next");
            if (nextRef == null)
                return null;

            var nextPage = (await nextRef.Follow().GetAsync<PagedResource<T>>()).HalResource;

            return new ResourcePage<T>(nextPage, _embeddedKey);
        }

        /// <summary>
        /// Starts with the current page's items: pages of 20, 20 and 5 items give 45 after two
        /// fetches. A fetched page without the key ends the loop early.
        /// </summary>
        public async Task<IList<T>> GetRemainingPages()
        {
            var currentPage = PagedResource.Embedded.GetEmbeddedOrDefault(TemplatedKey);

            if (currentPage == null)
                return new List<T>();

            var results = currentPage.Cast<T>().ToList();

            var nextRef = PagedResource.Links.GetFirstLinkOrDefault("next");
            while (nextRef != null)
            {
                var nextPage = (await nextRef.Follow().GetAsync<PagedResource<T>>()).HalResource;
                if (nextPage.Embedded.GetEmbeddedOrDefault(TemplatedKey) != null)
                {
                    results.AddRange(nextPage.Embedded.GetEmbeddedOrDefault(TemplatedKey).Cast<T>());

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
