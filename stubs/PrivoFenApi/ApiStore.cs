// Part of the stand-in for the PrivoFen REST API: the in-memory store behind it. Tables hold the
// resources as JSON objects; the seed file fills those that no client call writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PrivoFenApi
{
    public class ApiStore
    {
        private readonly Dictionary<string, List<JObject>> _tables = new Dictionary<string, List<JObject>>();
        private long _nextId = 1000;
        private long _nextVersion;

        public ApiStore(string seedPath)
        {
            foreach (var table in JObject.Parse(File.ReadAllText(seedPath)).Properties())
                _tables[table.Name] = table.Value.Children<JObject>().ToList();
        }

        public List<JObject> Table(string name)
        {
            if (!_tables.TryGetValue(name, out var table))
                _tables[name] = table = new List<JObject>();
            return table;
        }

        public JObject Find(string table, object id, string key = "Id")
        {
            return Table(table).FirstOrDefault(item => Field(item, key) == id?.ToString());
        }

        public static string Field(JObject item, string name)
        {
            var value = item.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        public JObject Create(string table, JObject fields)
        {
            var item = new JObject { ["Id"] = ++_nextId, ["CreatedAt"] = DateTimeOffset.UtcNow };
            Merge(item, fields);
            Table(table).Add(item);
            return item;
        }

        /// <summary>
        /// Null fields, at any depth, leave the stored value unchanged; every write gives the
        /// item a new version.
        /// </summary>
        public void Merge(JObject item, JObject fields)
        {
            foreach (var unset in fields.Descendants().OfType<JProperty>().Where(field => field.Value.Type == JTokenType.Null).ToList())
                unset.Remove();
            item.Merge(fields, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            item["UpdatedAt"] = DateTimeOffset.UtcNow;
            item["Version"] = Convert.ToBase64String(BitConverter.GetBytes(++_nextVersion));
        }

        /// <summary>
        /// Credit is bought outside the app; only a test's own call adds it here.
        /// </summary>
        public void AddCredit(long organizationId, int credit)
        {
            var credits = Find("OrganizationCredits", organizationId);
            Merge(credits, new JObject { ["CreditBalance"] = (int)credits["CreditBalance"] + credit });
        }
    }
}
