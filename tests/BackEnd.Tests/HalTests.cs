/*
 * Exercises a HAL client against a shared API fixture. Each call returns a wrapper holding both
 * the typed HalResource and the raw HttpResponseMessage, so tests can check either the parsed
 * fields, links and embedded resources, or just the status code. Links read from one response can
 * be followed to make further GET or PUT requests against their href. The last test builds clients
 * over an unreachable HttpClient, with and without a failure callback, to pin down how transport
 * errors and cancellation surface to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Hali.Pcl;
using PrivoFen.Api.Client.HalModels;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// IClassFixture gives every test in this class the same ApiFixture instance, so each test that
    /// changes data creates its own project instead of reusing one.
    /// </summary>
    public class HalTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;
        private readonly Hali.Pcl.HalClient _hal;

        public HalTests(ApiFixture api)
        {
            _api = api;
            // The client is given the fixture's type map; H1 expects embedded and listed resources
            // to come back as their concrete types, such as OrganizationResource and
            // OfficeResource.
            _hal = new Hali.Pcl.HalClient(api.Http, ApiFixture.TypeMap);
        }

        /// <summary>
        /// Response shape with two list properties. The offices endpoint fills only Items, and its
        /// elements are declared as HalResource but cast to OfficeResource in H1, so the runtime
        /// type comes from the response, not from the property.
        /// </summary>
        public class OfficeListsResource : HalResource
        {
            public IList<HalResource> Items { get; set; }
            public IList<UserRoleResource> Roles { get; set; }
        }

        /// <summary>
        /// Posts a project in organization 1 and returns only the parsed body; H2 and H3 read its
        /// Id and Version.
        /// </summary>
        private async Task<ProjectResource> NewProject(string name)
        {
            return (await _hal.PostAsync<ProjectResource>("v1/projects", new { ProjectName = name, OrganizationId = 1 })).HalResource;
        }

        [Fact]
        public async Task H1_GetParsesFieldsLinksAndEmbeddedResources()
        {
            var profile = await _hal.GetAsync<UserProfileResource>("v1/userprofiles/7");

            Assert.Equal("jane@acme.example", profile.HalResource.UserName);
            // Hrefs are compared from "v1/" onward, so the check does not depend on the base
            // address.
            Assert.Equal(new[] { "v1/offices/10", "v1/offices/11" }, profile.HalResource.Links.GetLinksOrDefault("offices").Select(l => l.Href.Substring(l.Href.IndexOf("v1/"))));
            // An absent relation gives null, not an empty list.
            Assert.Null(profile.HalResource.Links.GetLinksOrDefault("missing"));
            var organization = Assert.IsType<OrganizationResource>(profile.HalResource.Embedded.GetFirstEmbeddedOrDefault("e:organization"));
            Assert.Equal("Acme Roofing", organization.Name);

            var roles = await _hal.GetAsync<UserRoleListResource>("v2/userprofiles/7/roles");
            Assert.Equal(new[] { "Admin", "Estimator" }, roles.HalResource.Roles.Select(r => r.RoleName));
            Assert.EndsWith("v2/userprofiles/7/roles", roles.HalResource.Links.GetFirstLinkOrDefault("self").Href);

            var offices = await _hal.GetAsync<OfficeListsResource>("v1/organizations/1/offices");
            Assert.Equal(new[] { "Denver", "Boulder" }, offices.HalResource.Items.Cast<OfficeResource>().Select(o => o.OfficeName));
            // A list property with no matching data in the response stays null.
            Assert.Null(offices.HalResource.Roles);

            // A 404 still returns a wrapper: the body is null and the status is read from
            // HttpResponseMessage.
            var missing = await _hal.GetAsync<ProjectResource>("v1/projects/no-such-project");
            Assert.Equal(HttpStatusCode.NotFound, missing.HttpResponseMessage.StatusCode);
            Assert.Null(missing.HalResource);
        }

        [Fact]
        public async Task H2_PutPostAndDelete()
        {
            var project = await NewProject("Put me");

            // A PUT with no headers or body still returns a new Version.
            var empty = await _hal.PutAsync<ProjectResource>($"v1/projects/{project.Id}");
            Assert.NotEqual(project.Version, empty.HalResource.Version);

            // The version is sent as a quoted ETag in If-Match.
            var headers = new[] { new KeyValuePair<string, IEnumerable<string>>("If-Match", new[] { $"\"{empty.HalResource.Version}\"" }) };
            var renamed = await _hal.PutAsync<ProjectResource>($"v1/projects/{project.Id}", headers, new { ProjectName = "Renamed" });
            Assert.Equal("Renamed", renamed.HalResource.ProjectName);

            var content = new StringContent("{\"Notes\":\"From content\"}", Encoding.UTF8, "application/json");
            // This overload takes one header name and value plus ready-made HttpContent.
            var noted = await _hal.PutAsync<ProjectResource>($"v1/projects/{project.Id}", "If-Match", $"\"{renamed.HalResource.Version}\"", content);
            Assert.Equal(HttpStatusCode.OK, noted.HttpResponseMessage.StatusCode);
            Assert.Equal("From content", noted.HalResource.Notes);

            // A null body is allowed; the category is passed only in the query string.
            var generated = await _hal.PostAsync<ProjectDocumentResource>($"v1/projects/{project.Id}/projectdocuments?documentCategory=Contract", null);
            Assert.Equal("Contract", generated.HalResource.Category);

            var deleted = await _hal.DeleteAsync($"v1/projects/{project.Id}");
            Assert.Equal(HttpStatusCode.NoContent, deleted.StatusCode);
            // Deleting the same id a second time gives 404 instead of throwing.
            Assert.Equal(HttpStatusCode.NotFound, (await _hal.DeleteAsync($"v1/projects/{project.Id}")).StatusCode);
        }

        [Fact]
        public async Task H3_FollowALinkThenGetAndPutThroughIt()
        {
            var firstPage = await _hal.GetAsync<PagedResource<ProjectStatusResource>>("v1/projectstatuses");
            // Follow() builds a request from the "next" link's href, so the second page is fetched
            // without building its URL.
            var secondPage = await firstPage.HalResource.Links.GetFirstLinkOrDefault("next").Follow().GetAsync<PagedResource<ProjectStatusResource>>();
            Assert.Equal(2, secondPage.HalResource.Page);

            var project = await NewProject("Follow me");
            var self = (await _hal.GetAsync<ProjectResource>($"v1/projects/{project.Id}")).HalResource.Links.GetFirstLinkOrDefault("self");
            // A stale If-Match value gives 412 in the wrapper, with no exception.
            var stale = await self.Follow().PutAsync<ProjectResource>("If-Match", "\"stale\"");
            Assert.Equal(HttpStatusCode.PreconditionFailed, stale.HttpResponseMessage.StatusCode);
            // The version from creation is still accepted, because the failed PUT above did not
            // change it.
            var fresh = await self.Follow().PutAsync<ProjectResource>("If-Match", $"\"{project.Version}\"");
            Assert.Equal("Follow me", fresh.HalResource.ProjectName);
            // Text passed to Follow is added to the href; the extra query parameter does not
            // change which project comes back.
            var filtered = await self.Follow("?unused=1").GetAsync<ProjectResource>();
            Assert.Equal(project.Id, filtered.HalResource.Id);
        }

        [Fact]
        public async Task H4_TransportFailuresAndCancellation()
        {
            // Every request through this HttpClient is expected to fail at the transport level.
            var closed = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:9/") };
            var failures = new List<string>();
            // With a failure callback, each failing call returns null instead of throwing, and the
            // callback gets the exception and the request uri.
            var handled = new Hali.Pcl.HalClient(closed, null, (ex, uri) => failures.Add(uri));

            Assert.Null(await handled.GetAsync<ProjectResource>("v1/projects/1"));
            Assert.Null(await handled.PostAsync<ProjectResource>("v1/projects", new { }));
            Assert.Null(await handled.DeleteAsync("v1/projects/1"));
            // The callback gets the relative uri exactly as it was passed, once per failed call
            // and in call order.
            Assert.Equal(new[] { "v1/projects/1", "v1/projects", "v1/projects/1" }, failures);

            // With no callback, the HttpRequestException reaches the caller.
            await Assert.ThrowsAsync<HttpRequestException>(() => new Hali.Pcl.HalClient(closed).GetAsync<ProjectResource>("v1/projects/1"));

            var cancelled = new CancellationTokenSource();
            cancelled.Cancel();
            // A token that is already cancelled is handled like a transport failure: with a
            // callback, the GET returns null.
            Assert.Null(await new Hali.Pcl.HalClient(_api.Http, null, (ex, uri) => { }).GetAsync<ProjectResource>("v1/projectstatuses", cancelled.Token));
        }
    }
}
