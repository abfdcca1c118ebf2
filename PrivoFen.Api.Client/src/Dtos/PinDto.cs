/*
 * Outgoing drawing pin: id, float X and Y position, image URL, notes, material and category. These
 * match the Pin response model.
 */
using PrivoFen.Api.Client.HalModels.ProjectDrawing;

namespace PrivoFen.Api.Client.Dtos
{
    public class PinDto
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
