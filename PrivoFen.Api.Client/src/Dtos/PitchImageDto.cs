/*
 * Holds a pitch image as raw bytes in Image.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class PitchImageDto
    {
        public byte[] Image { get; set; }
    }
}
