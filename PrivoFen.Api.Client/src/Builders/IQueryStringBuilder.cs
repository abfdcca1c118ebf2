/*
 * Declares a builder that collects named parameters and a from/to date range, with Create
 * returning them as one query string.
 */
namespace PrivoFen.Api.Client.Builders
{
    using System;

    public interface IQueryStringBuilder
    {
        void AddParameter(string parameter, string value);

        void Clear();

        void SetFromDate(DateTimeOffset fromDate);

        void SetToDate(DateTimeOffset toDate);

        string Create();
    }
}
