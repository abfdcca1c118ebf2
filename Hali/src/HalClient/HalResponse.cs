/*
 * Pairs the raw HTTP response with the resource parsed from its body, if any.
 */
using System.Net.Http;
using Hali.Pcl;

namespace HalClient
{
    public class HalResponse<T> where T : HalResource
    {
        public HttpResponseMessage HttpResponseMessage { get; set; }
        public T HalResource { get; set; }
    }
}
