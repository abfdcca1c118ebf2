/*
 * Holds a pins image as raw bytes in Image.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class PinsImageDto
    {
        public byte[] Image { get; set; }
    }
}
