// Part of the stand-in for the PrivoFen REST API: the routes that the typed clients of
// PrivoFen.Api.Client call, answered in HAL+JSON from the in-memory store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using SkiaSharp;

namespace PrivoFenApi
{
    public static class PrivoFenApiServer
    {
        public const int PageSize = 5;
        public const int MinImageryZoom = 10;

        /// <summary>
        /// Listens where --urls says; without it, on a free port of 127.0.0.1.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSingleton(new ApiStore(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            var app = builder.Build();
            var store = app.Services.GetRequiredService<ApiStore>();
            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try { await next(context); }
                finally { gate.Release(); }
            });
            MapProjects(app, store);
            MapCatalogue(app, store);
            MapAccounts(app, store);
            return app;
        }

        private static void MapProjects(WebApplication app, ApiStore store)
        {
            app.MapGet("/v1/projects/{id}", (HttpRequest req, string id) => One(req, store.Find("Projects", id)));
            app.MapPost("/v1/projects", (HttpRequest req) =>
            {
                var body = Body(req);
                body["ProjectOwner"] = body["Owner"];
                return One(req, store.Create("Projects", body), 201);
            });
            app.MapPut("/v1/projects/{id}", (HttpRequest req, string id) => Update(req, store, store.Find("Projects", id), Body(req)));
            app.MapDelete("/v1/projects/{id}", (string id) => Delete(store, "Projects", store.Find("Projects", id)));

            app.MapGet("/v1/projects/{id}/projectdrawing", (HttpRequest req, string id) => One(req, store.Find("Drawings", id, "ProjectId")));
            app.MapPost("/v1/projects/{id}/projectdrawing", (HttpRequest req, string id) =>
            {
                if (store.Find("Projects", id) == null) return Results.NotFound();
                var body = Body(req);
                body["ProjectId"] = id;
                store.Find("Projects", id)["HasDrawing"] = true;
                return One(req, store.Create("Drawings", body), 201);
            });
            app.MapPut("/v1/projects/{id}/projectdrawing", (HttpRequest req, string id) => Update(req, store, store.Find("Drawings", id, "ProjectId"), Body(req)));

            app.MapPut("/v1/projects/{id}/roofimage", (HttpRequest req, string id) =>
            {
                var body = Body(req);
                var project = store.Find("Projects", id);
                var version = project == null ? null : Field(project, "Version");
                var result = Update(req, store, project, new JObject
                {
                    ["Scalor"] = body["MetersPerPixel"],
                    ["MapCenterLat"] = (body["CenterCoordinate"] as JObject)?["Latitude"],
                    ["MapCenterLon"] = (body["CenterCoordinate"] as JObject)?["Longitude"]
                });
                if (project != null && Field(project, "Version") != version)
                    store.Merge(store.Find("ProjectImages", id, "ProjectId") ?? store.Create("ProjectImages", new JObject { ["ProjectId"] = id }), new JObject { ["Image"] = body["Image"] });
                return result;
            });
            app.MapGet("/v1/projects/{id}/projectimage", (HttpRequest req, string id) => One(req, store.Find("ProjectImages", id, "ProjectId")));
            app.MapGet("/v1/projects/{id}/projectimagethumbnail", (HttpRequest req, string id) =>
            {
                var image = store.Find("ProjectImages", id, "ProjectId");
                if (image == null) return Results.NotFound();
                var thumbnail = (JObject)image.DeepClone();
                thumbnail["Image"] = Thumbnail((byte[])image["Image"], Number(req, "maxWidth"), Number(req, "maxHeight"));
                return One(req, thumbnail);
            });
            foreach (var kind in new[] { "measurementsimage", "pitchimage", "areaimage", "pinimage", "sketchreportpinsimage" })
                app.MapPost($"/v1/projects/{{id}}/{kind}", (HttpRequest req, string id) =>
                {
                    if (store.Find("Projects", id) == null) return Results.NotFound();
                    var image = store.Create("UploadedImages", new JObject { ["ProjectId"] = id, ["Kind"] = kind, ["Image"] = Body(req)["Image"] });
                    image["ImageUrl"] = $"{Root(req)}/images/{kind}/{image["Id"]}";
                    return One(req, image, 201);
                });

            app.MapGet("/v1/projects/{id}/estimates", (HttpRequest req, string id) =>
                Page(req, store.Table("Estimates").Where(e => Field(e, "ProjectId") == id), "estimate"));
            app.MapGet("/v1/projects/{id}/estimates/{estimateId}", (HttpRequest req, string id, string estimateId) =>
                One(req, Owned(store.Find("Estimates", estimateId), id)));
            app.MapPost("/v1/projects/{id}/estimates", (HttpRequest req, string id) =>
            {
                if (store.Find("Projects", id) == null) return Results.NotFound();
                var body = Body(req);
                body["ProjectId"] = id;
                body["IsActive"] = true;
                return One(req, store.Create("Estimates", body), 201);
            });
            app.MapPut("/v1/projects/{id}/estimates/{estimateId}", (HttpRequest req, string id, string estimateId) =>
                Update(req, store, Owned(store.Find("Estimates", estimateId), id), Body(req)));
            app.MapDelete("/v1/projects/{id}/estimates/{estimateId}", (string id, string estimateId) =>
            {
                store.Table("EstimateItems").RemoveAll(item => Field(item, "EstimateId") == estimateId);
                return Delete(store, "Estimates", Owned(store.Find("Estimates", estimateId), id));
            });
            app.MapPost("/v1/projects/{id}/estimates/{estimateId}/estimateitems", (HttpRequest req, string id, string estimateId) =>
            {
                if (Owned(store.Find("Estimates", estimateId), id) == null) return Results.NotFound();
                var body = Body(req);
                body["ProjectId"] = id;
                body["EstimateId"] = estimateId;
                return One(req, store.Create("EstimateItems", body), 201);
            });
            app.MapGet("/v1/projects/{id}/estimates/{estimateId}/estimateitems", (HttpRequest req, string id, string estimateId) =>
                Page(req, store.Table("EstimateItems").Where(item => Field(item, "ProjectId") == id && Field(item, "EstimateId") == estimateId), "estimateitem"));
            app.MapGet("/v1/projects/{id}/estimateitems/{itemId}", (HttpRequest req, string id, string itemId) =>
                One(req, Owned(store.Find("EstimateItems", itemId), id)));
            app.MapPut("/v1/projects/{id}/estimateitems/{itemId}", (HttpRequest req, string id, string itemId) =>
                Update(req, store, Owned(store.Find("EstimateItems", itemId), id), Body(req)));
            app.MapDelete("/v1/projects/{id}/estimateitems/{itemId}", (string id, string itemId) =>
                Delete(store, "EstimateItems", Owned(store.Find("EstimateItems", itemId), id)));

            app.MapPost("/v1/projects/{id}/estimates/{estimateId}/estimatetemplate", (HttpRequest req, string id, string estimateId) =>
                TemplateFromEstimate(req, store, id, estimateId));
            app.MapPost("/v1/estimatetemplates", (HttpRequest req) =>
                TemplateFromEstimate(req, store, req.Query["projectid"], req.Query["estimateid"]));
            app.MapDelete("/v1/estimatetemplates/{id}", (string id) => Delete(store, "EstimateTemplates", store.Find("EstimateTemplates", id)));

            app.MapPost("/v1/projects/{id}/projectdocuments", (HttpRequest req, string id) =>
            {
                var project = store.Find("Projects", id);
                if (project == null) return Results.NotFound();
                string category = req.Query["documentCategory"];
                var body = category == null ? Body(req) : new JObject
                {
                    ["Name"] = $"{category} {Field(project, "ProjectName")}".Trim(),
                    ["Category"] = category,
                    ["IsGenerated"] = true
                };
                body["ProjectId"] = id;
                body["RenderingId"] = Guid.NewGuid().ToString("N");
                var document = store.Create("ProjectDocuments", body);
                document["DocumentUrl"] ??= $"{Root(req)}/documents/{document["Id"]}.pdf";
                return One(req, document, 201);
            });
            app.MapGet("/v1/projects/{id}/projectdocuments/{documentId}", (HttpRequest req, string id, string documentId) =>
                One(req, Owned(store.Find("ProjectDocuments", documentId), id)));
            app.MapDelete("/v1/projects/{id}/projectdocuments/{documentId}", (string id, string documentId) =>
                Delete(store, "ProjectDocuments", Owned(store.Find("ProjectDocuments", documentId), id)));
            app.MapGet("/v1/projects/{id}/v2.1/documentrenderings", (HttpRequest req, string id) =>
                store.Find("Projects", id) == null ? Results.NotFound() : One(req, new JObject
                {
                    ["DocumentRenderings"] = new JArray(store.Table("ProjectDocuments").Where(d => Field(d, "ProjectId") == id).Select(d => new JObject
                    {
                        ["Id"] = d["RenderingId"],
                        ["DocumentId"] = d["Id"],
                        ["FileName"] = Path.GetFileName(Field(d, "DocumentUrl")),
                        ["IsGenerated"] = d["IsGenerated"] ?? false,
                        ["Document"] = new JObject { ["Id"] = d["Id"], ["ProjectId"] = id, ["Name"] = d["Name"] }
                    }))
                }));
            app.MapPost("/v2/documents/{documentId}/renderings/{renderingId}/sharedaccesstokens", (HttpRequest req, string documentId, string renderingId) =>
            {
                var document = store.Find("ProjectDocuments", documentId);
                if (document == null || Field(document, "RenderingId") != renderingId) return Results.NotFound();
                var token = Guid.NewGuid().ToString("N");
                return One(req, new JObject
                {
                    ["Id"] = token,
                    ["SharedAccessSignatureUrl"] = $"{Field(document, "DocumentUrl")}?sig={token}",
                    ["ExpirationDateTime"] = DateTimeOffset.UtcNow.AddHours(1)
                }, 201);
            });

            app.MapGet("/v1/nearmapconfig", (HttpRequest req) => One(req, store.Table("NearmapConfig").First()));
            app.MapPost("/v1/nearmaptokens", (HttpRequest req) => One(req, store.Create("NearmapTokens", new JObject
            {
                ["Ticket"] = Guid.NewGuid().ToString("N"),
                ["Status"] = "Active",
                ["Expires"] = DateTimeOffset.UtcNow.AddHours(1)
            }), 201));
            app.MapGet("/nearmap/tiles/{z:int}/{x:int}/{y:int}.jpg", (HttpRequest req, int z, int x, int y) =>
            {
                if (store.Find("NearmapTokens", req.Query["ticket"].ToString(), "Ticket") == null) return Results.Unauthorized();
                return z < MinImageryZoom ? Results.NotFound() : Results.File(Tile(z, x, y), "image/jpeg");
            });
            app.MapPost("/v1/nearmaporders", (HttpRequest req) =>
            {
                var body = Body(req);
                var project = store.Find("Projects", Field(body, "ProjectId"));
                if (project == null) return Results.NotFound();
                var organizationId = Field(project, "OrganizationId");
                var credits = store.Find("OrganizationCredits", organizationId);
                var price = (decimal)store.Table("NearmapConfig").First()["PurchasePrice"];
                // Every order is a purchase: it goes through only when the stored credit covers it.
                if (!(bool)body["PaidWithOrganizationCredit"] || credits == null || (int)credits["CreditBalance"] < price)
                    return Results.StatusCode(StatusCodes.Status402PaymentRequired);
                store.Merge(credits, new JObject { ["CreditBalance"] = (int)credits["CreditBalance"] - (int)Math.Ceiling(price) });
                body.Remove("PaidWithOrganizationCredit");
                body["OrganizationId"] = long.Parse(organizationId);
                return One(req, store.Create("NearmapOrders", body), 201);
            });
        }

        private static void MapCatalogue(WebApplication app, ApiStore store)
        {
            app.MapGet("/v1/offices/{id}", (HttpRequest req, string id) => One(req, store.Find("Offices", id)));
            app.MapGet("/v1/offices/{id}/officedocuments", (HttpRequest req, string id) =>
                Page(req, store.Table("OfficeDocuments").Where(d => Field(d, "OfficeId") == id), "officedocument"));
            app.MapGet("/v1/offices/{id}/materialcategories", (HttpRequest req, string id) =>
                Page(req, store.Table("MaterialCategories").Where(c => Field(c, "OfficeId") == id
                    && (req.Query["UnitType"].Count == 0 || string.Equals(Field(c, "Unit"), req.Query["UnitType"], StringComparison.OrdinalIgnoreCase))), "materialcategory"));
            app.MapGet("/v1/offices/{id}/materialcategories/{categoryId}/materialitems", (HttpRequest req, string id, string categoryId) =>
                Page(req, store.Table("MaterialItems").Where(i => Field(i, "OfficeId") == id && Field(i, "CategoryId") == categoryId), "materialitem"));
            app.MapGet("/v1/offices/{id}/materialitems", (HttpRequest req, string id) =>
                Page(req, store.Table("MaterialItems").Where(i => Field(i, "OfficeId") == id), "materialitem"));
            app.MapGet("/v1/offices/{id}/materialitems/{itemId}", (HttpRequest req, string id, string itemId) =>
                One(req, store.Table("MaterialItems").FirstOrDefault(i => Field(i, "OfficeId") == id && Field(i, "Id") == itemId)));
            app.MapGet("/v1/offices/{id}/materialitems/{itemId}/coloroptions", (HttpRequest req, string id, string itemId) =>
                Page(req, store.Table("ColorOptions").Where(c => Field(c, "MaterialItemId") == itemId), "coloroption"));
            app.MapGet("/v1/offices/{id}/searchmaterialitems", (HttpRequest req, string id) =>
            {
                string rootCategory = req.Query["rootcategory"], search = req.Query["search"];
                var found = store.Table("MaterialItems").Where(i => Field(i, "OfficeId") == id).Select(item =>
                {
                    var category = store.Find("MaterialCategories", Field(item, "CategoryId"));
                    var root = category;
                    while (root != null && Field(root, "ParentId") != null)
                        root = store.Find("MaterialCategories", Field(root, "ParentId"));
                    return new JObject
                    {
                        ["Id"] = item["Id"], ["OfficeId"] = id, ["Description"] = item["Description"], ["Image"] = item["Image"],
                        ["CategoryName"] = category?["Name"], ["RootCategoryName"] = root?["Name"],
                        ["ColorOptionsCount"] = store.Table("ColorOptions").Count(c => Field(c, "MaterialItemId") == Field(item, "Id"))
                    };
                }).Where(i => (rootCategory == null || string.Equals(Field(i, "RootCategoryName"), rootCategory, StringComparison.OrdinalIgnoreCase))
                    && (search == null || Contains(Field(i, "Description"), search)));
                return Page(req, found, "searchmaterialitem");
            });
            app.MapGet("/v1/offices/{id}/estimatetemplates", (HttpRequest req, string id) =>
                Page(req, store.Table("EstimateTemplates").Where(t => Field(t, "OfficeId") == id
                    && (req.Query["search"].Count == 0 || Contains(Field(t, "Name"), req.Query["search"]))), "estimatetemplate"));
            app.MapGet("/v1/offices/{id}/documenttemplatecategories", (HttpRequest req, string id) =>
            {
                var office = store.Find("Offices", id);
                if (office == null) return Results.NotFound();
                var categories = store.Table("DocumentTemplateCategories")
                    .Where(c => (bool)c["IsGlobal"] || Field(c, "OrganizationId") == Field(office, "OrganizationId"));
                if (req.Query["sortByPopularity"] == "true")
                    categories = categories.OrderByDescending(c => (int)c["Popularity"]);
                return One(req, new JObject { ["DocumentTemplateCategories"] = new JArray(categories) });
            });
        }

        private static void MapAccounts(WebApplication app, ApiStore store)
        {
            app.MapGet("/v1/organizations/{id}", (HttpRequest req, string id) => One(req, store.Find("Organizations", id)));
            app.MapGet("/v1/organizations/{id}/projects", (HttpRequest req, string id) =>
                Page(req, Filter(req, store.Table("Projects").Where(p => Field(p, "OrganizationId") == id)), "project"));
            app.MapGet("/v1/organizations/{id}/offices", (HttpRequest req, string id) =>
                Page(req, store.Table("Offices").Where(o => Field(o, "OrganizationId") == id), "office"));
            app.MapGet("/v1/organizations/{id}/features", (HttpRequest req, string id) =>
                One(req, store.Find("Organizations", id) is JObject o ? new JObject { ["OrganizationId"] = o["Id"], ["Features"] = o["Features"] } : null));
            app.MapGet("/v1/organizations/{id}/credits", (HttpRequest req, string id) => One(req, store.Find("OrganizationCredits", id)));

            app.MapGet("/v1/userprofiles/{id}", (HttpRequest req, string id) =>
            {
                var profile = store.Find("UserProfiles", id, "UserId");
                if (profile == null) return Results.NotFound();
                var result = (JObject)profile.DeepClone();
                result["_links"] = new JObject { ["offices"] = new JArray(profile["OfficeIds"].Select(o => new JObject { ["href"] = $"{Root(req)}/v1/offices/{o}" })) };
                result["_embedded"] = new JObject { ["e:organization"] = store.Find("Organizations", Field(profile, "OrganizationId")) };
                return One(req, result);
            });
            app.MapGet("/v1/userprofiles/{id}/projects", (HttpRequest req, string id) =>
            {
                var profile = store.Find("UserProfiles", id, "UserId");
                return profile == null ? Results.NotFound()
                    : Page(req, Filter(req, store.Table("Projects").Where(p => Field(p, "ProjectOwner") == Field(profile, "UserName"))), "project");
            });
            app.MapGet("/v1/userprofiles/{id}/offices", (HttpRequest req, string id) =>
            {
                var officeIds = UserOffices(store, id);
                return officeIds == null ? Results.NotFound() : Page(req, store.Table("Offices").Where(o => officeIds.Contains(Field(o, "Id"))), "office");
            });
            app.MapGet("/v1/userprofiles/{id}/officedocuments", (HttpRequest req, string id) =>
            {
                var officeIds = UserOffices(store, id);
                return officeIds == null ? Results.NotFound() : Page(req, store.Table("OfficeDocuments").Where(d => officeIds.Contains(Field(d, "OfficeId"))), "officedocument");
            });
            app.MapGet("/v2/userprofiles/{id}/roles", (HttpRequest req, string id) =>
            {
                var profile = store.Find("UserProfiles", id, "UserId");
                return profile == null ? Results.NotFound() : One(req, new JObject { ["_embedded"] = new JObject { ["e:role"] = profile["Roles"] } });
            });

            app.MapGet("/v1/projectstatuses", (HttpRequest req) => Page(req, store.Table("ProjectStatuses"), "projectstatus"));
            app.MapGet("/v1/appversionstatuses", (HttpRequest req) => One(req, store.Table("AppVersionStatuses").FirstOrDefault(s =>
                string.Equals(Field(s, "AppPlatform"), req.Query["platform"], StringComparison.OrdinalIgnoreCase) && Field(s, "AppVersion") == req.Query["version"])));
        }

        private static IResult TemplateFromEstimate(HttpRequest req, ApiStore store, string projectId, string estimateId)
        {
            var estimate = Owned(store.Find("Estimates", estimateId), projectId);
            if (estimate == null) return Results.NotFound();
            var body = Body(req);
            body["IsActive"] = true;
            body["Items"] = new JArray(store.Table("EstimateItems").Where(i => Field(i, "EstimateId") == estimateId).Select(i => i.DeepClone()));
            return One(req, store.Create("EstimateTemplates", body), 201);
        }

        private static List<string> UserOffices(ApiStore store, string userId)
        {
            return store.Find("UserProfiles", userId, "UserId")?["OfficeIds"].Select(o => o.ToString()).ToList();
        }

        /// <summary>
        /// Every query pair but page and search names a field that must match; search looks in the
        /// project's name, customer and address.
        /// </summary>
        private static IEnumerable<JObject> Filter(HttpRequest req, IEnumerable<JObject> projects)
        {
            foreach (var pair in req.Query.Where(q => q.Key != "page" && q.Key != "search"))
                projects = projects.Where(p => string.Equals(Field(p, pair.Key), pair.Value, StringComparison.OrdinalIgnoreCase));
            string search = req.Query["search"];
            return search == null ? projects : projects.Where(p =>
                new[] { "ProjectName", "CustomerName", "CustomerAddress" }.Any(name => Contains(Field(p, name), search)));
        }

        private static IResult Update(HttpRequest req, ApiStore store, JObject item, JObject fields)
        {
            if (item == null) return Results.NotFound();
            var ifMatch = req.Headers.IfMatch.ToString().Trim('"');
            if (ifMatch.Length > 0 && ifMatch != Field(item, "Version"))
                return Results.StatusCode(StatusCodes.Status412PreconditionFailed);
            store.Merge(item, fields);
            return One(req, item);
        }

        private static IResult Delete(ApiStore store, string table, JObject item)
        {
            return item != null && store.Table(table).Remove(item) ? Results.NoContent() : Results.NotFound();
        }

        private static IResult One(HttpRequest req, JObject item, int status = 200)
        {
            if (item == null) return Results.NotFound();
            var body = (JObject)item.DeepClone();
            var links = body["_links"] as JObject ?? new JObject();
            links["self"] = new JObject { ["href"] = Root(req) + req.Path + req.QueryString };
            body["_links"] = links;
            return Results.Content(body.ToString(), "application/hal+json", Encoding.UTF8, status);
        }

        private static IResult Page(HttpRequest req, IEnumerable<JObject> items, string name)
        {
            var all = items.ToList();
            var page = Math.Max(1, Number(req, "page") ?? 1);
            var pages = Math.Max(1, (all.Count + PageSize - 1) / PageSize);
            var links = new JObject { ["self"] = PageLink(req, page) };
            if (page < pages)
                links["next"] = PageLink(req, page + 1);
            return One(req, new JObject
            {
                ["TotalResults"] = all.Count,
                ["TotalPages"] = pages,
                ["Page"] = page,
                ["_embedded"] = new JObject { ["e:" + name] = new JArray(all.Skip((page - 1) * PageSize).Take(PageSize)) },
                ["_links"] = links
            });
        }

        private static JObject PageLink(HttpRequest req, int page)
        {
            var query = QueryHelpers.ParseQuery(req.QueryString.Value).ToDictionary(q => q.Key, q => q.Value.ToString());
            query["page"] = page.ToString();
            return new JObject { ["href"] = QueryHelpers.AddQueryString(Root(req) + req.Path, query) };
        }

        /// <summary>
        /// A plain stand-in of an imagery server: each tile is a flat colour taken from its
        /// address, with its border drawn, so neighbouring tiles differ.
        /// </summary>
        private static byte[] Tile(int z, int x, int y)
        {
            using var bitmap = new SKBitmap(256, 256);
            using (var canvas = new SKCanvas(bitmap))
            using (var border = new SKPaint { Color = SKColors.White, Style = SKPaintStyle.Stroke, StrokeWidth = 2 })
            {
                canvas.Clear(new SKColor((byte)(x * 53 % 200 + 30), (byte)(y * 97 % 200 + 30), (byte)(z * 31 % 200 + 30)));
                canvas.DrawRect(1, 1, 254, 254, border);
            }
            using var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 90);
            return data.ToArray();
        }

        private static byte[] Thumbnail(byte[] image, int? maxWidth, int? maxHeight)
        {
            using var bitmap = SKBitmap.Decode(image);
            var scale = Math.Min(1.0, Math.Min((maxWidth ?? bitmap.Width) / (double)bitmap.Width, (maxHeight ?? bitmap.Height) / (double)bitmap.Height));
            using var resized = bitmap.Resize(new SKImageInfo(Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale))), new SKSamplingOptions(SKFilterMode.Linear));
            using var data = SKImage.FromBitmap(resized).Encode(SKEncodedImageFormat.Png, 100);
            return data.ToArray();
        }

        private static JObject Owned(JObject item, string projectId) => item != null && Field(item, "ProjectId") == projectId ? item : null;
        private static string Field(JObject item, string name) => ApiStore.Field(item, name);
        private static bool Contains(string text, string part) => text != null && text.Contains(part, StringComparison.OrdinalIgnoreCase);
        private static int? Number(HttpRequest req, string name) => int.TryParse(req.Query[name], out var value) ? value : null;
        private static string Root(HttpRequest req) => $"{req.Scheme}://{req.Host}";
        private static JObject Body(HttpRequest req)
        {
            var text = new StreamReader(req.Body).ReadToEndAsync().GetAwaiter().GetResult();
            return JToken.Parse(text.Length == 0 ? "{}" : text) as JObject ?? new JObject();
        }
    }
}
