/*
 * Holds a pin image as raw bytes. With no access modifier, it is visible only inside this
 * assembly.
 */
namespace PrivoFen.Api.Client.Dtos
{
    class PinImageDto
    {
        public byte[] Image { get; set; }
    }
}
