/*
 * Gives each Create call its own new, empty QueryStringBuilder.
 */
namespace PrivoFen.Api.Client.Builders
{
    public class QueryStringBuilderFactory : IQueryStringBuilderFactory {
        public IQueryStringBuilder Create() {
            return new QueryStringBuilder();
        }
    }
}
