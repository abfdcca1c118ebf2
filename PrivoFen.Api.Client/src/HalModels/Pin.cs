/*
 * A labeled point on a drawing with float coordinates, image URLs, notes and material text; not a
 * HalResource.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public class Pin
    {
        public int Id { get; set; }
        public float XCoordinate { get; set; }
        public float YCoordinate { get; set; }
        public string MaterialItemImageUrl { get; set; }
        public string ImageUrl { get; set; }
        public string Notes { get; set; }
        public string Material { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
    }
}
