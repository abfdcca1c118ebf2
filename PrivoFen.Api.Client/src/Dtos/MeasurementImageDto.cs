/*
 * Holds one measurement image as raw bytes in Image.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class MeasurementImageDto
    {
        public byte[] Image { get; set; }
    }
}
