/*
 * Maps embedded names to lists of parsed resources, filled by HalParser from _embedded. Unlike
 * HalLinkCollection, a missing name yields an empty array rather than null, so
 * GetFirstEmbeddedOrDefault returns null through FirstOrDefault on that empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Hali.Pcl
{
    public class HalResourceCollection : Dictionary<string, IList<HalResource>>
    {
        public HalResourceCollection()
        {
        }

        public HalResourceCollection(IDictionary<string, IList<HalResource>> dictionary) : base(dictionary)
        {
        }

        public IList<HalResource> GetEmbeddedOrDefault(string key)
        {
            return TryGetValue(key, out IList<HalResource> links) ? links : Enumerable.Empty<HalResource>().ToArray();
        }

        public HalResource GetFirstEmbeddedOrDefault(string key)
        {
            var links = GetEmbeddedOrDefault(key);
            if (links == null) return null;
            return links.FirstOrDefault();
        }
    }
}
