namespace PrivoFen.Measurements
{
    /// <summary>
    /// A corner of the drawing, in pixels.
    /// </summary>
    public class Vertex
    {
        public Vertex(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }
        public float Y { get; }
    }
}
