/*
 * xUnit tests that drive the PrivoFen client classes (project, office, organization, user profile,
 * template, document, Nearmap and status clients) against the server that ApiFixture provides, and
 * check both returned HAL resources and raw HTTP status codes. xUnit builds one ApiFixture for the
 * whole class, so every test shares the same server state. Tests therefore create their own
 * projects and assert only on what those projects hold. Offices 10 and 11, organizations 1 and 2,
 * and user profiles 7 and 8 are never created here, so the expectations about them depend on data
 * the server already holds. The final test checks QueryStringBuilder directly, with no server
 * involved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using GeoJSON.Net.Geometry;
using PrivoFen.Api.Client.ApiClients;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;
using SkiaSharp;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// IClassFixture makes xUnit inject the same ApiFixture instance into each test's constructor,
    /// while the test class itself is rebuilt for every test.
    /// </summary>
    public class ApiClientTests : IClassFixture<ApiFixture>
    {
        /// <summary>
        /// The fixture is passed as the first argument to every client constructor, and it also
        /// exposes Queries and Store, which A12 uses to credit an organization.
        /// </summary>
        private readonly ApiFixture _api;
        private readonly ProjectClient _projects;
        private readonly OfficeClient _offices;

        /// <summary>
        /// The clients are built per test instance over the shared fixture, so they hold no state
        /// between tests beyond what the server keeps.
        /// </summary>
        public ApiClientTests(ApiFixture api)
        {
            _api = api;
            _projects = new ProjectClient(api, api.Queries);
            _offices = new OfficeClient(api, api.Queries);
        }

        /// <summary>
        /// Creates a project and unwraps the HAL resource, so callers get its Id and Version.
        /// organizationId defaults to 1, and owner is sent as given, including null.
        /// </summary>
        private async Task<ProjectResource> NewProject(string name, long organizationId = 1, string owner = null)
        {
            return (await _projects.CreateProjectAsync(new CreateProjectDto { ProjectName = name, OrganizationId = organizationId, Owner = owner })).HalResource;
        }

        /// <summary>
        /// The estimate and estimate-item update calls take the version as a Base64 string, while
        /// the project and drawing calls accept the Version value as returned. This helper converts
        /// the byte array for the former.
        /// </summary>
        private static string Version(byte[] version) => Convert.ToBase64String(version);

        [Fact]
        public async Task A1_CreateGetUpdateAndDeleteAProject()
        {
            var created = await NewProject("Smith residence");

            var read = await _projects.GetProjectAsync(created.Id);
            Assert.Equal("Smith residence", read.HalResource.ProjectName);

            // Each update must carry the version from the most recent response. The second update
            // therefore passes updated.HalResource.Version, not created.Version.
            var updated = await _projects.UpdateProjectAsync(created.Id, created.Version, new UpdateProjectDto { CustomerName = "Ann Smith", ProjectStatus = ProjectStatusDto.Approved });
            Assert.Equal("Ann Smith", updated.HalResource.CustomerName);
            Assert.Equal(ProjectStatus.Approved, updated.HalResource.ProjectStatus);
            // An update DTO that leaves ProjectName unset keeps the stored name. Likewise, the
            // next update, which sets only Notes, keeps the Approved status.
            Assert.Equal("Smith residence", updated.HalResource.ProjectName);
            var noted = await _projects.UpdateProjectAsync(created.Id, updated.HalResource.Version, new UpdateProjectDto { Notes = "Gutters too" });
            Assert.Equal((ProjectStatus.Approved, "Gutters too"), (noted.HalResource.ProjectStatus, noted.HalResource.Notes));

            Assert.Equal(HttpStatusCode.NoContent, (await _projects.DeleteProjectAsync(created.Id)).StatusCode);
            // After deletion the GET still returns a response object whose status is 404, rather
            // than throwing, so the test reads HttpResponseMessage.StatusCode.
            Assert.Equal(HttpStatusCode.NotFound, (await _projects.GetProjectAsync(created.Id)).HttpResponseMessage.StatusCode);
        }

        [Fact]
        public async Task A2_DrawingVersionsRefuseAStaleSaveUnlessForced()
        {
            var project = await NewProject("Drawn");
            var drawing = new ProjectDrawingDto { Vertices = new List<VertexDto> { new VertexDto { Id = 1, XCoordinate = 5, YCoordinate = 7 } } };
            var created = await _projects.CreateProjectDrawingAsync(project.Id, drawing);
            Assert.Equal(5, (await _projects.GetProjectDrawingAsync(project.Id)).HalResource.Vertices.Single().XCoordinate);

            // This save succeeds because created's version is still current, but it moves the
            // drawing to a new version.
            var saved = await _projects.UpdateProjectDrawingAsync(project.Id, created.HalResource.Version, drawing);
            Assert.Equal(HttpStatusCode.OK, saved.HttpResponseMessage.StatusCode);

            drawing.Vertices[0].XCoordinate = 9;
            // Reusing created's version, now outdated, makes the server answer 412 Precondition
            // Failed.
            var stale = await _projects.UpdateProjectDrawingAsync(project.Id, created.HalResource.Version, drawing);
            Assert.Equal(HttpStatusCode.PreconditionFailed, stale.HttpResponseMessage.StatusCode);

            // forceSave: true skips the version check with the same outdated version, and the
            // response carries the new X coordinate of 9.
            var forced = await _projects.UpdateProjectDrawingAsync(project.Id, created.HalResource.Version, drawing, forceSave: true);
            Assert.Equal(HttpStatusCode.OK, forced.HttpResponseMessage.StatusCode);
            Assert.Equal(9, forced.HalResource.Vertices.Single().XCoordinate);

            var plain = await NewProject("Default measurements");
            // A drawing saved with an empty MeasurementsDto reads back with
            // OverrideDrawingMeasurements false.
            await _projects.CreateProjectDrawingAsync(plain.Id, new ProjectDrawingDto { Measurements = new MeasurementsDto() });
            Assert.False((await _projects.GetProjectDrawingAsync(plain.Id)).HalResource.Measurements.OverrideDrawingMeasurements);
        }

        [Fact]
        public async Task A3_ProjectImages()
        {
            var project = await NewProject("Pictured");
            // The 40×20 bitmap gives a 2:1 aspect ratio, which the thumbnail check below relies
            // on.
            using var bitmap = new SKBitmap(40, 20);
            bitmap.Erase(SKColors.Red);
            var png = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();

            // MetersPerPixel comes back as Scalor, and CenterCoordinate.Latitude comes back as
            // MapCenterLat.
            var roof = await _projects.UpdateRoofImageAsync(project.Id, project.Version,
                new RoofImageDto { Image = png, MetersPerPixel = 0.05, CenterCoordinate = new Coordinate { Latitude = 39.7, Longitude = -105 } }, CancellationToken.None);
            Assert.Equal(0.05, roof.HalResource.Scalor);
            Assert.Equal(39.7, roof.HalResource.MapCenterLat);
            // A second roof update without CenterCoordinate, sent with the version from the first
            // update, leaves MapCenterLat at 39.7.
            Assert.Equal(39.7, (await _projects.UpdateRoofImageAsync(project.Id, roof.HalResource.Version, new RoofImageDto { Image = png, MetersPerPixel = 0.05 }, CancellationToken.None)).HalResource.MapCenterLat);

            Assert.Equal(png, (await _projects.GetProjectImageAsync(project.Id, CancellationToken.None)).HalResource.Image);
            // Asking for a thumbnail 10 pixels wide keeps the 2:1 ratio: 40×20 scales to 10×5. The
            // null argument is passed as it stands.
            var thumbnail = SKBitmap.Decode((await _projects.GetProjectImageThumbnailAsync(project.Id, null, 10)).HalResource.Image);
            Assert.Equal((10, 5), (thumbnail.Width, thumbnail.Height));

            var uploads = new[]
            {
                await _projects.UpdateMeasurementsImageAsync(project.Id, png, CancellationToken.None),
                await _projects.UpdatePitchImageForSketchReportAsync(project.Id, png, CancellationToken.None),
                await _projects.UpdateAreaImageForSketchReportAsync(project.Id, png, CancellationToken.None),
                await _projects.UpdatePinImageAsync(project.Id, png, CancellationToken.None),
                await _projects.UpdatePinsImageForSketchReportAsync(project.Id, png, CancellationToken.None)
            };
            // The [^2] index takes the second-to-last path segment of each ImageUrl. Each upload
            // method must land on its own segment, listed in the same order as the uploads.
            Assert.Equal(new[] { "measurementsimage", "pitchimage", "areaimage", "pinimage", "sketchreportpinsimage" },
                uploads.Select(u => u.HalResource.ImageUrl.Split('/')[^2]));
            Assert.All(uploads, u => Assert.Equal(project.Id, u.HalResource.ProjectId));
        }

        [Fact]
        public async Task A4_EstimatesAndTheirItems()
        {
            var project = await NewProject("Estimated");
            // Only the first estimate sets GrandTotal, and the list is expected in creation order:
            // Good, then Better.
            var first = (await _projects.CreateEstimate(project.Id, new CreateEstimateDto { Name = "Good", GrandTotal = 9000 })).HalResource;
            await _projects.CreateEstimate(project.Id, new CreateEstimateDto { Name = "Better" });

            var list = await _projects.GetEstimates(project.Id, 1);
            Assert.Equal(new[] { "Good", "Better" }, list.HalResource.ResourcePage.GetPageData().Select(e => e.Name));
            Assert.Equal(9000, (await _projects.GetEstimateAsync(project.Id, first.Id)).HalResource.GrandTotal);
            // The estimate version is Base64-encoded through Version before it is sent.
            var updated = await _projects.UpdateEstimateAsync(project.Id, first.Id, Version(first.Version), new UpdateEstimateDto { IsChosen = true });
            Assert.True(updated.HalResource.IsChosen);

            var item = (await _projects.CreateEstimateItem(project.Id, first.Id, new CreateEstimateItemDto { Description = "Shingles", Units = 20, UnitType = UnitType.Squares })).HalResource;
            Assert.Equal(first.Id, item.EstimateId);
            // The item list is read from the embedded "e:estimateitem" collection and not from a
            // resource page. The new item is the only one, so Single succeeds.
            Assert.Equal("Shingles", (await _projects.GetEstimateItemsAsync(project.Id, first.Id, 1)).HalResource.Embedded.GetEmbeddedOrDefault("e:estimateitem").Cast<EstimateItemResource>().Single().Description);
            var changed = await _projects.UpdateEstimateItemAsync(project.Id, item.Id, Version(item.Version), new UpdateEstimateItemDto { Units = 22 });
            Assert.Equal(22, (await _projects.GetEstimateItemAsync(project.Id, item.Id)).HalResource.Units);
            // The update must issue a new version, so the version bytes from before and after
            // differ.
            Assert.NotEqual(item.Version, changed.HalResource.Version);

            var template = await _projects.CreateEstimateTemplate(project.Id, first.Id, new CreateEstimateTemplateDto { Name = "From good", OfficeId = 11 });
            // A template made from an estimate copies its items. The untyped JToken is indexed to
            // read the first item's Description.
            Assert.Equal("Shingles", (string)template.HalResource.JToken["Items"][0]["Description"]);

            Assert.Equal(HttpStatusCode.NoContent, (await _projects.DeleteEstimateItemAsync(project.Id, item.Id)).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await _projects.DeleteEstimateAsync(project.Id, first.Id)).StatusCode);
            // Deleting the item and then the Good estimate leaves only Better in the list.
            Assert.Single((await _projects.GetEstimates(project.Id, 1)).HalResource.ResourcePage.GetPageData());
        }

        [Fact]
        public async Task A5_ProjectDocumentsRenderingsAndSharedAccess()
        {
            var project = await NewProject("Documented");
            // The generated document's name joins the category and the project name, so Estimate
            // plus Documented gives "Estimate Documented".
            var generated = (await _projects.GenerateProjectDocumentAsync(project.Id, DocumentCategory.Estimate, CancellationToken.None)).HalResource;
            Assert.Equal("Estimate Documented", generated.Name);
            var created = (await _projects.CreateProjectDocumentAsync(project.Id, new ProjectDocumentDto { Name = "Photos", Category = "Other", DocumentUrl = "https://files.example/photos.pdf" })).HalResource;
            Assert.Equal("Photos", (await _projects.GetProjectDocumentAsync(project.Id, created.Id)).HalResource.Name);

            var renderings = (await _projects.GetProjectDocumentRenderingsAsync(project.Id)).HalResource;
            Assert.Equal(project.Id, renderings.Id);
            // Renderings come back in document creation order, so index 1 below is the "Photos"
            // document.
            Assert.Equal(new[] { generated.Id, created.Id }, renderings.DocumentRenderings.Select(r => r.DocumentId));

            var rendering = renderings.DocumentRenderings[1];
            var token = await new DocumentClient(_api).CreateSharedAccessSignatureTokenAsync(rendering.DocumentId, rendering.Id, CancellationToken.None);
            // The shared-access URL is the document's DocumentUrl with a "?sig=" query appended. A
            // rendering id that does not match gives 404.
            Assert.StartsWith("https://files.example/photos.pdf?sig=", token.HalResource.SharedAccessSignatureUrl);
            Assert.Equal(HttpStatusCode.NotFound, (await new DocumentClient(_api).CreateSharedAccessSignatureTokenAsync(rendering.DocumentId, "wrong", CancellationToken.None)).HttpResponseMessage.StatusCode);

            Assert.Equal(HttpStatusCode.NoContent, (await _projects.DeleteProjectDocumentAsync(project.Id, created.Id)).StatusCode);
            // Deleting the created document removes its rendering, which leaves only the generated
            // one.
            Assert.Single((await _projects.GetProjectDocumentRenderingsAsync(project.Id)).HalResource.DocumentRenderings);
        }

        [Fact]
        public async Task A6_EstimateTemplatesForAnOffice()
        {
            var templates = new EstimateTemplateClient(_api, _api.Queries);
            var project = await NewProject("Templated");
            var estimate = (await _projects.CreateEstimate(project.Id, new CreateEstimateDto { Name = "Base" })).HalResource;

            // Templates are filed under OfficeId 20, which no other test uses, so the list holds
            // exactly this one.
            var created = (await templates.CreateEstimateTemplateAsync(project.Id, estimate.Id, new CreateEstimateTemplateDto { Name = "Office 20 template", OfficeId = 20, OrganizationId = 2 })).HalResource;
            var listed = await templates.GetEstimateTemplateResourceAsync(20);
            Assert.Equal(new[] { "Office 20 template" }, listed.HalResource.ResourcePage.GetPageData().Select(t => t.Name));
            // A null office id makes GetEstimateTemplateResourceAsync return null itself rather
            // than a response with an error status.
            Assert.Null(await templates.GetEstimateTemplateResourceAsync(null));

            Assert.Equal(HttpStatusCode.NoContent, (await templates.DeleteEstimateTemplateAsync(created.Id)).StatusCode);
            Assert.Empty((await templates.GetEstimateTemplateResourceAsync(20)).HalResource.ResourcePage.GetPageData());
        }

        [Fact]
        public async Task A7_OfficesAndTheirCatalogue()
        {
            Assert.Equal("Denver", (await _offices.GetAsync(10)).HalResource.OfficeName);
            Assert.Equal(new[] { "Warranty", "Brochure" }, (await _offices.GetOfficeDocuments(10, 1)).HalResource.ResourcePage.GetPageData().Select(d => d.Description));
            // Filtering by UnitType.LinearFeet leaves only Flashing, while the unfiltered call
            // reports 5 categories in TotalResults.
            Assert.Equal(new[] { "Flashing" }, (await _offices.GetOfficeMaterialCategoriesAsync(10, 1, UnitType.LinearFeet)).HalResource.ResourcePage.GetPageData().Select(c => c.Name));
            Assert.Equal(5, (await _offices.GetOfficeMaterialCategoriesAsync(10, 1)).HalResource.TotalResults);
            // Items of a category come from the embedded "e:materialitem" collection. Category
            // "cat-architectural" holds items 100 and 101.
            Assert.Equal(new long[] { 100, 101 }, (await _offices.GetMaterialItemsForMaterialCategoryAsync(10, "cat-architectural", 1)).HalResource.Embedded.GetEmbeddedOrDefault("e:materialitem").Cast<MaterialItemResource>().Select(i => i.Id));
            Assert.Equal(5, (await _offices.GetMaterialItemsByOfficeIdAsync(10, 1)).HalResource.ResourcePage.GetPageData().Count);
            Assert.Equal(165m, (await _offices.GetMaterialItemAsync(10, 101)).HalResource.Total);
            // This client method takes the office id as a string, "10", unlike the numeric ids
            // used elsewhere.
            Assert.Equal(new[] { "Charcoal", "Weathered wood" }, (await _offices.GetColorOptionsForMaterialItemAsync("10", 100)).HalResource.ResourcePage.GetPageData().Select(c => c.Description));
            Assert.Equal(new[] { "Standard tear-off" }, (await _offices.GetEstimateTemplatesAsync(10, 1, "tear")).HalResource.ResourcePage.GetPageData().Select(t => t.Name));

            // Both search strings narrow the result to item 101. Its CategoryName and
            // ColorOptionsCount come in the search result itself.
            var shingles = (await _offices.GetMaterialItemsSearchAsync(10, 1, "Shingles", "50 year")).HalResource.ResourcePage.GetPageData().Single();
            Assert.Equal((101L, "Architectural", 1), (shingles.Id, shingles.CategoryName, shingles.ColorOptionsCount));
            // With a null first term, the search term "flashing" still matches, and it reports
            // Flashing as RootCategoryName.
            Assert.Equal("Flashing", (await _offices.GetMaterialItemsSearchAsync(10, 1, null, "flashing")).HalResource.ResourcePage.GetPageData().Single().RootCategoryName);

            var categories = (await _offices.GetDocumentTemplateCategoriesAsync(10)).HalResource;
            // The category resource's Id echoes the office id that was asked for.
            Assert.Equal(10, categories.Id);
            Assert.Equal(new[] { "Reports", "Contracts", "Acme letters" }, categories.DocumentTemplateCategories.Select(c => c.Name));
        }

        [Fact]
        public async Task A8_Organizations()
        {
            var organizations = new OrganizationClient(_api, _api.Queries);
            // Organization 2 gets three projects here. Only "Roof on Elm" is set to Approved.
            var roof = await NewProject("Roof on Elm", 2);
            await _projects.UpdateProjectAsync(roof.Id, roof.Version, new UpdateProjectDto { ProjectStatus = ProjectStatusDto.Approved });
            await NewProject("Roof on Oak", 2);
            await NewProject("Gutters on Elm", 2);

            Assert.Equal("Summit Exteriors", (await organizations.GetAsync(2)).HalResource.Name);
            // The status filter and the search text both apply. "elm" matches both Elm projects,
            // but only one is Approved.
            var filtered = await organizations.GetProjectsAsync(1, 2, new[] { new KeyValuePair<string, string>("ProjectStatus", "Approved") }, "elm");
            Assert.Equal(new[] { "Roof on Elm" }, filtered.HalResource.ResourcePage.GetPageData().Select(p => p.ProjectName));
            // With no filters, "roof" matches "Roof on Elm" and "Roof on Oak", so the search
            // ignores case and TotalResults is 2.
            Assert.Equal(2, (await organizations.GetProjectsAsync(1, 2, null, "roof")).HalResource.TotalResults);
            Assert.Equal(new[] { "Denver", "Boulder" }, (await organizations.GetOfficesAsync(1, 1)).HalResource.ResourcePage.GetPageData().Select(o => o.OfficeName));
            Assert.Equal(new[] { "Estimating" }, (await organizations.GetFeaturesAsync(2)).HalResource.Features.Where(f => f.Enabled).Select(f => f.Name));
            Assert.Equal(0, (await organizations.GetCreditsAsync(2)).HalResource.CreditBalance);
            // OrganizationCreditClient returns a resource whose Id is the organization asked for.
            // Organization 2's balance is 0 in the check above.
            Assert.Equal(2, (await new OrganizationCreditClient(_api).GetAsync(2)).HalResource.Id);
        }

        [Fact]
        public async Task A9_UserProfiles()
        {
            var profiles = new UserProfileClient(_api, _api.Queries);
            // Both projects go to organization 1 with different owners. The "first" search text
            // leaves only "Jane's first" for user 7.
            await NewProject("Jane's first", 1, "jane@acme.example");
            await NewProject("Someone else's", 1, "other@acme.example");

            Assert.Equal("sam@summit.example", (await profiles.GetAsync(8)).HalResource.UserName);
            Assert.Equal("Acme Roofing", (await profiles.GetUserProfilesByOrganizationId(1)).HalResource.Name);
            Assert.Equal(new[] { "Jane's first" }, (await profiles.GetProjectsByUserIdAsync(1, 7, null, "first")).HalResource.ResourcePage.GetPageData().Select(p => p.ProjectName));
            Assert.Equal(new long[] { 10, 11 }, (await profiles.GetOfficesByUserIdAsync(7)).HalResource.ResourcePage.GetPageData().Select(o => o.Id));
            Assert.Equal(new[] { "Terms" }, (await profiles.GetOfficeDocumentsByUserId(8, 1)).HalResource.ResourcePage.GetPageData().Select(d => d.Description));
            var roles = (await profiles.GetRolesAsync(8)).HalResource;
            // User 8 holds exactly one role, so Single succeeds.
            Assert.Equal((8, "Estimator"), (roles.Id, roles.Roles.Single().RoleName));
        }

        [Fact]
        public async Task A10_ProjectStatusesFromEveryPageAndResourcePageWalking()
        {
            var statuses = await new ProjectStatusClient(_api).GetProjectStatusesAsync();
            // GetProjectStatusesAsync returns a plain collection, not a page, and it must contain
            // statuses 1 through 12 in order.
            Assert.Equal(Enumerable.Range(1, 12), statuses.Select(s => s.Id));

            var page = (await _offices.GetMaterialItemsByOfficeIdAsync(10, 1)).HalResource.ResourcePage;
            // Office 10 has exactly 5 material items, which fill one page, so there is no next
            // page and GetNextPageAsync returns null.
            Assert.Null(await page.GetNextPageAsync());
            var project = await NewProject("Paged");
            // Seven estimates on a page size of 5 give two pages: E0–E4, then E5–E6.
            for (var i = 0; i < 7; i++)
                await _projects.CreateEstimate(project.Id, new CreateEstimateDto { Name = "E" + i });
            var first = (await _projects.GetEstimates(project.Id, 1)).HalResource.ResourcePage;
            Assert.Equal(5, first.GetPageData().Count);
            Assert.Equal(new[] { "E5", "E6" }, (await first.GetNextPageAsync()).GetPageData().Select(e => e.Name));
            // GetRemainingPages called on the first page collects items from every page, first
            // included, so the count is 7 and not 2.
            Assert.Equal(7, (await first.GetRemainingPages()).Count);
        }

        [Fact]
        public async Task A11_AppVersionStatus()
        {
            var status = (await new AppVersionStatusClient(_api, _api.Queries).GetAsync("droid", "1.1")).HalResource;
            // Version 1.1 on "droid" is flagged Depreciated but not Expired. An unknown version
            // such as 9.9 gives 404 instead of a status.
            Assert.True(status.Depreciated);
            Assert.False(status.Expired);
            Assert.Equal(HttpStatusCode.NotFound, (await new AppVersionStatusClient(_api, _api.Queries).GetAsync("droid", "9.9")).HttpResponseMessage.StatusCode);
        }

        [Fact]
        public async Task A12_NearmapConfigTokenAndAPaidOrder()
        {
            var config = (await new NearmapConfigClient(_api).GetConfigAsync()).HalResource;
            Assert.Equal(1m, config.PurchasePrice);
            Assert.NotNull((await new NearmapTokenClient(_api).CreateTokenAsync()).HalResource.Ticket);

            var project = await NewProject("Ordered", 1);
            var orders = new NearmapOrdersClient(_api);
            // GeoJSON.Net's Position takes latitude first, so the order comes back as latitude
            // 39.7, longitude -105.0.
            var order = new NearmapOrderDto { CenterPoint = new Point(new Position(39.7, -105.0)), ZoomLevel = 20, ProjectId = project.Id, PaidWithOrganizationCredit = true };
            // With PaidWithOrganizationCredit set and no credit yet on organization 1, the order
            // is refused with 402 Payment Required.
            Assert.Equal(HttpStatusCode.PaymentRequired, (await orders.CreateOrderAsync(order)).HttpResponseMessage.StatusCode);

            // The fixture's Store gives organization 1 a credit, and the same order then succeeds.
            _api.Store.AddCredit(1, 1);
            var placed = (await orders.CreateOrderAsync(order)).HalResource;
            Assert.Equal((39.7, -105.0, 1L), (placed.CenterPoint.Coordinates.Latitude, placed.CenterPoint.Coordinates.Longitude, placed.OrganizationId));
            Assert.Equal(0, (await new OrganizationCreditClient(_api).GetAsync(1)).HalResource.CreditBalance);
            // The successful order used up the credit, leaving a balance of 0, so repeating the
            // order is refused again.
            Assert.Equal(HttpStatusCode.PaymentRequired, (await orders.CreateOrderAsync(order)).HttpResponseMessage.StatusCode);
        }

        [Fact]
        public void QueryStringBuilderEncodesReplacesRepeatedNamesAndWritesDates()
        {
            var builder = new QueryStringBuilder();
            // A builder with no parameters produces an empty string, with no leading "?".
            Assert.Equal("", builder.Create());
            builder.AddParameter("platform", "ios");
            builder.AddParameter("version", "1.2 beta&x");
            // Adding a name that is already present replaces its value in place: "platform" stays
            // first but ends as "android".
            builder.AddParameter("platform", "android");
            var culture = CultureInfo.CurrentCulture;
            // Switching the current culture to de-DE shows that the date is written as MM/dd/yyyy
            // with slashes no matter the culture. The finally block restores the culture so later
            // code on this thread is unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                builder.SetFromDate(new DateTimeOffset(2026, 3, 5, 0, 0, 0, TimeSpan.Zero));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Values are form-encoded: a space becomes "+", "&" becomes "%26" and "/" becomes
            // "%2F".
            Assert.Equal("?platform=android&version=1.2+beta%26x&fromDate=03%2F05%2F2026", builder.Create());
            Assert.Throws<ArgumentException>(() => builder.SetFromDate(DateTimeOffset.Now));
            // Clear removes every parameter, fromDate included, so Create returns an empty string
            // again.
            builder.Clear();
            Assert.Equal("", builder.Create());
        }
    }
}
