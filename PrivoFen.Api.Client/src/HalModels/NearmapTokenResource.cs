/*
 * Holds one issued token with status, account and user fields; Expires and IssuedToUserId are
 * nullable, so a token may lack an expiry or an issued-to user.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class NearmapTokenResource : HalResource
    {
        public int Id { get; set; }
        public string AccountId { get; set; }
        public string AuthenticationRequiredReason { get; set; }
        public string CookieName { get; set; }
        public DateTimeOffset? Expires { get; set; }
        public string Status { get; set; }
        public string Ticket { get; set; }
        public string Username { get; set; }
        public int? IssuedToUserId { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string ClientId { get; set; }
    }
}
