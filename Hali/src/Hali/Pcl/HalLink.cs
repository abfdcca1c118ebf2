/*
 * A named link from a parsed resource's _links section; Follow returns a HalResourceClient for its
 * href on the same HalClient.
 */
namespace Hali.Pcl
{
    public class HalLink
    {
        private readonly HalClient _client;

        internal HalLink(HalClient client, string rel, string href)
        {
            _client = client;
            Rel = rel;
            Href = href;
        }

        public string Rel { get; private set; }
        public string Href { get; }

        public HalResourceClient Follow(string queryString = null)
        {
            string uri = Href;
            if (queryString != null)
            {
                // Appended as-is: href "/orders" with "?page=2" becomes "/orders?page=2".
                uri += queryString;
            }
            return new HalResourceClient(_client, uri);
        }
    }
}
