/*
 * Maps a link relation name to its links, as built by HalParser from _links. Both lookups return
 * null for a missing relation, and GetFirstLinkOrDefault also returns null for an empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Hali.Pcl
{
    public class HalLinkCollection : Dictionary<string, IList<HalLink>>
    {
        public HalLinkCollection()
        {
        }

        public HalLinkCollection(IDictionary<string, IList<HalLink>> dictionary) : base(dictionary)
        {
        }

        public IList<HalLink> GetLinksOrDefault(string key)
        {
            return TryGetValue(key, out IList<HalLink> links) ? links : null;
        }

        public HalLink GetFirstLinkOrDefault(string key)
        {
            var links = GetLinksOrDefault(key);
            if (links == null) return null;
            return links.FirstOrDefault();
        }
    }
}
