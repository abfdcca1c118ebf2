/*
 * Thrown with a message naming the missing link, such as "No action link found with name edit".
 */
using System;

namespace PrivoFen.Api.Client.Exceptions
{
    public class NoActionLinkFoundException : Exception
    {
        public NoActionLinkFoundException(string actionLinkName) : base("No action link found with name " + actionLinkName) { }
    }
}
