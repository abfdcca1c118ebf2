/*
 * Holds one area image as raw bytes in Image.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class AreaImageDto
    {
        public byte[] Image { get; set; }
    }
}
