/*
 * Internal exception that carries only a description string as its message.
 */
using System;

namespace PrivoFen.Measurements.Internals
{
    internal class ClipperException : Exception
    {
        public ClipperException(string description) : base(description)
        {
        }
    }
}
