/*
 * A drawing face with a pitch, its face types and the integer ids of its edges.
 */
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class Face
    {
        public int Id { get; set; }
        public int Pitch { get; set; }
        public IList<FaceType> FaceTypes { get; set; }
        public IList<int> EdgeIds { get; set; }
    }
}
