/*
 * Response model of a drawing pin with the same fields as PinDto: float position, image URL,
 * notes, material and category.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
{
    public class Pin
    {
        public int Id { get; set; }
        public float XCoordinate { get; set; }
        public float YCoordinate { get; set; }
        public string ImageUrl { get; set; }
        public string Notes { get; set; }
        public string Material { get; set; }
        public string Category { get; set; }
    }
}
