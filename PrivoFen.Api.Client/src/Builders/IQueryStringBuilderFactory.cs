/*
 * Declares a factory whose Create returns an IQueryStringBuilder to fill and render.
 */
namespace PrivoFen.Api.Client.Builders
{
    public interface IQueryStringBuilderFactory
    {
        IQueryStringBuilder Create();
    }
}
