/*
 * Builds a HalResource or a subtype from a JSON token, then fills its Links from "_links" and its
 * Embedded from "_embedded". Each embedded object is parsed again through Parse, so nesting
 * recurses to any depth. The source token is stored on the resource first because both passes read
 * from it. Embedded names found in the type map are deserialized as the mapped type, others as
 * plain HalResource, and parsed children are also copied by reflection onto the parent's matching
 * public properties. Each HalLink gets the HalClient so it can be followed later.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Hali.Pcl
{
    public class HalParser
    {
        private readonly HalClient _halClient;
        private readonly IDictionary<string, Type> _embeddedNameToTypeMap;

        public HalParser(HalClient halClient, IDictionary<string, Type> typeMap = null)
        {
            _halClient = halClient;
            // The map is only read here, so a null map means every embedded resource is parsed as
            // plain HalResource.
            _embeddedNameToTypeMap = typeMap ?? new ConcurrentDictionary<string, Type>();
        }

        public HalResource Parse(JToken resourceToken, Type type)
        {
            // The cast throws if the mapped type does not derive from HalResource.
            HalResource resource = (HalResource)resourceToken.ToObject(type);
            resource.JToken = resourceToken;
            return ParseResource(resource);
        }

        public T Parse<T>(JToken resourceToken) where T : HalResource
        {
            var resource = resourceToken.ToObject<T>();
            resource.JToken = resourceToken;
            return ParseResource(resource);
        }

        private T ParseResource<T>(T halResource) where T : HalResource
        {
            ParseLinks(halResource);

            ParseEmbedded(halResource);

            return halResource;
        }

        private void ParseEmbedded<T>(T halResource) where T : HalResource
        {
            var embeddedToken = halResource.JToken["_embedded"];
            // A missing section still gets an empty collection, so Embedded, like Links, is never
            // null after parsing.
            if (embeddedToken == null)
            {
                halResource.Embedded = new HalResourceCollection();
                return;
            }

            var embedded = new Dictionary<string, IList<HalResource>>();
            foreach (var property in embeddedToken.Children<JProperty>())
            {
                // A single embedded object is stored as a one-element list, so every Embedded
                // value is a list.
                if (property.Value is JObject obj)
                {
                    IList<HalResource> children = _embeddedNameToTypeMap.ContainsKey(property.Name)
                        ? new[] { Parse(obj, _embeddedNameToTypeMap[property.Name]) }
                        : new[] { Parse<HalResource>(obj) };

                    embedded.Add(property.Name, children);

                    // A child is set on the first public property whose declared type equals its
                    // runtime type exactly; a property typed as a base class does not match a
                    // derived child.
                    var propertys = halResource.GetType()
                        .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => typeof(HalResource).IsAssignableFrom(p.PropertyType))
                        .ToArray();

                    foreach (var childPropertyInfo in propertys)
                    {
                        HalResource child =
                            children.SingleOrDefault(x => x.GetType() == childPropertyInfo.PropertyType);

                        if (child != null)
                        {
                            childPropertyInfo.SetValue(halResource, child);
                            break;
                        }
                    }
                }

                // Values that are neither object nor array, such as null or a string, get no
                // Embedded entry.
                if (property.Value is JArray array)
                {
                    HalResource[] children = _embeddedNameToTypeMap.ContainsKey(property.Name)
                        ? array.Select(r => Parse(r, _embeddedNameToTypeMap[property.Name])).ToArray()
                        : array.Select(Parse<HalResource>).ToArray();

                    embedded.Add(property.Name, children);

                    // Every IList<X> property with X a HalResource gets the whole array when each
                    // item is an X, whatever the embedded name, so two arrays of the same type
                    // overwrite each other.
                    var halResourcePropertys = halResource.GetType()
                        .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.PropertyType.IsGenericType)
                        .Where(p => typeof(IList<>).IsAssignableFrom(p.PropertyType.GetGenericTypeDefinition()))
                        .Where(p => typeof(HalResource).IsAssignableFrom(p.PropertyType.GetGenericArguments().First()))
                        .ToArray();

                    // Only properties declared exactly as IList<X> pass the filter above, because
                    // an open type like List<> is not assignable to IList<>.
                    foreach (var halResourceProperty in halResourcePropertys)
                    {
                        var resourceType = halResourceProperty.PropertyType.GetGenericArguments().First();
                        // All is true on an empty array, so an empty embedded array sets an empty
                        // list on every such property.
                        if (!children.All(resourceType.IsInstanceOfType))
                            continue;

                        // A List<X> is built at runtime because the HalResource[] can't be
                        // assigned to an IList<X> property.
                        var typedChildren = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(resourceType));

                        foreach (var child in children)
                        {
                            typedChildren.Add(child);
                        }

                        halResourceProperty.SetValue(halResource, typedChildren);
                    }
                }
            }

            halResource.Embedded = new HalResourceCollection(embedded);
        }

        private void ParseLinks<T>(T halResource) where T : HalResource
        {
            var linksToken = halResource.JToken["_links"];
            if (linksToken == null)
            {
                halResource.Links = new HalLinkCollection();
                return;
            }

            var links = new HalLinkCollection(linksToken.Children<JProperty>()
                    .ToDictionary(linkPropery => linkPropery.Name, property => ParseLinks<T>(property)));

            halResource.Links = links;
        }

        private IList<HalLink> ParseLinks<T>(JProperty property) where T : HalResource
        {
            // An object becomes a one-element list; any other value is cast to JArray and throws
            // if it is not one. A link without href throws when ToString is called on the null it
            // returns.
            if (property.Value is JObject linkObject)
            {
                return new[]
                {
                    new HalLink(_halClient, property.Name, linkObject["href"].ToString())
                };
            }

            return ((JArray)property.Value)
                    .Select(link => new HalLink(_halClient, property.Name, link["href"].ToString()))
                    .ToArray();
        }

    }
}
