/*
 * Collects query parameters by name and renders them as one URL-encoded query string. Clear lets
 * the builder be reused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace PrivoFen.Api.Client.Builders
{
    public class QueryStringBuilder : IQueryStringBuilder {
        private readonly IDictionary<string, string> _queryStringPairs = new Dictionary<string, string>();

        /// <summary>
        /// A repeated name replaces the earlier value, so each key appears once.
        /// </summary>
        public void AddParameter(string parameter, string value) {
            if (_queryStringPairs.ContainsKey(parameter)) {
                _queryStringPairs[parameter] = value;
            }
            else {
                _queryStringPairs.Add(parameter, value);
            }
        }

        public void Clear() {
            _queryStringPairs.Clear();
        }

        public void SetFromDate(DateTimeOffset fromDate) {
            SetDate(fromDate, "fromDate");
        }

        public void SetToDate(DateTimeOffset toDate) {
            SetDate(toDate, "toDate");
        }

        public string Create() {
            // With no pairs this returns an empty string. Otherwise it returns ? followed by
            // key=value pairs joined by &, and UrlEncode turns "a b" into a+b and / into %2F.
            return _queryStringPairs.Any() ? "?" + string.Join("&", _queryStringPairs.Select(pair => $"{WebUtility.UrlEncode(pair.Key)}={WebUtility.UrlEncode(pair.Value)}")) : "";
        }

        private void SetDate(DateTimeOffset date, string dateString) {
            // Uses Add, so setting the same date key twice without Clear throws ArgumentException.
            // InvariantCulture keeps the separators as slashes.
            _queryStringPairs.Add(dateString, date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
        }
    }
}
