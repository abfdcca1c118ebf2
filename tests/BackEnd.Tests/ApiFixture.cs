/*
 * Starts the PrivoFenApi server app in-process and blocks until it listens. It then builds one
 * HttpClient aimed at the first URL the app reports. Store is taken from the app's own service
 * container, so tests can read and change server data directly. Create gives each caller a new
 * HalClient over that shared HttpClient and TypeMap. Dispose stops the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Hali.Pcl;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PrivoFen.Api.Client;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.HalModels;
using PrivoFenApi;

namespace BackEnd.Tests
{
    /// <summary>
    /// Starts the API stand-in in-process on a free port of 127.0.0.1 and hands the clients a
    /// HalClient over it, as a caller of the library does.
    /// </summary>
    public sealed class ApiFixture : IDisposable, IHalClientFactory
    {
        /// <summary>
        /// Relation names mapped to resource types; the same map goes to every HalClient that
        /// Create builds.
        /// </summary>
        public static readonly Dictionary<string, Type> TypeMap = new Dictionary<string, Type>
        {
            ["e:project"] = typeof(ProjectResource),
            ["e:estimate"] = typeof(EstimateResource),
            ["e:estimateitem"] = typeof(EstimateItemResource),
            ["e:estimatetemplate"] = typeof(EstimateTemplateResource),
            ["e:office"] = typeof(OfficeResource),
            ["e:officedocument"] = typeof(OfficeDocumentResource),
            ["e:materialcategory"] = typeof(MaterialCategoryResource),
            ["e:materialitem"] = typeof(MaterialItemResource),
            ["e:coloroption"] = typeof(ColorOptionResource),
            ["e:searchmaterialitem"] = typeof(MaterialItemSearchResource),
            ["e:projectstatus"] = typeof(ProjectStatusResource),
            ["e:role"] = typeof(UserRoleResource),
            ["e:organization"] = typeof(OrganizationResource)
        };

        private readonly WebApplication _app;

        public ApiFixture()
        {
            // No command-line arguments, so the app starts with its default configuration.
            _app = PrivoFenApiServer.Create(new string[0]);
            // The constructor can't await, so it blocks here; Urls is only meaningful once the app
            // has started.
            _app.StartAsync().GetAwaiter().GetResult();
            // The trailing slash makes relative request paths resolve beneath the base address
            // instead of replacing its last segment.
            Http = new HttpClient { BaseAddress = new Uri(_app.Urls.First() + "/") };
            Store = _app.Services.GetRequiredService<ApiStore>();
        }

        public HttpClient Http { get; }
        public ApiStore Store { get; }
        public QueryStringBuilderFactory Queries { get; } = new QueryStringBuilderFactory();

        public IHalClient Create() => new Hali.Pcl.HalClient(Http, TypeMap);

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
        }
    }
}
