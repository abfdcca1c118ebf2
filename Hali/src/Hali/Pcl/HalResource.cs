/*
 * Base type for parsed resources: links, embedded resources and source token.
 */
using Newtonsoft.Json.Linq;

namespace Hali.Pcl
{
    public class HalResource
    {
        public HalLinkCollection Links { get; set; }

        public HalResourceCollection Embedded { get; set; }

        public JToken JToken { get; set; }
    }
}
