/*
 * Runs a short console session against a HAL API. The base address from the first argument gets
 * exactly one trailing slash, so relative paths resolve beneath it rather than replacing its last
 * segment. Every client shares one HttpClient through a factory. The steps read project statuses,
 * list an organization's offices, create a project, add an estimate to it and list its estimates,
 * then query an app version's status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Hali.Pcl;
using PrivoFen.Api.Client;
using PrivoFen.Api.Client.ApiClients;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;

// Calls a few clients against a running API stand-in whose address is the first argument.
var http = new HttpClient { BaseAddress = new Uri(args.Length > 0 ? args[0].TrimEnd('/') + "/" : "http://127.0.0.1:5080/") };
var typeMap = new Dictionary<string, Type>
{
    ["e:projectstatus"] = typeof(ProjectStatusResource),
    ["e:estimate"] = typeof(EstimateResource),
    ["e:office"] = typeof(OfficeResource)
};
// Each Create call builds a new HalClient over the same HttpClient and type map; request failures
// are printed with their URI.
var factory = new Factory(() => new Hali.Pcl.HalClient(http, typeMap, (ex, uri) => Console.WriteLine($"{uri}: {ex.Message}")));
var queries = new QueryStringBuilderFactory();

var statuses = await new ProjectStatusClient(factory).GetProjectStatusesAsync();
Console.WriteLine("Project statuses: " + string.Join(", ", statuses.Select(s => s.ProjectStatus)));

var offices = await new OrganizationClient(factory, queries).GetOfficesAsync(1, 1);
Console.WriteLine("Offices of organization 1: " + string.Join(", ", offices.HalResource.ResourcePage.GetPageData().Select(o => o.OfficeName)));

var projects = new ProjectClient(factory, queries);
// The new project's Id feeds the estimate calls, so creation must finish before them.
var project = (await projects.CreateProjectAsync(new CreateProjectDto { ProjectName = "Example roof", OrganizationId = 1 })).HalResource;
await projects.CreateEstimate(project.Id, new CreateEstimateDto { Name = "Tear-off", GrandTotal = 12500 });
var estimates = await projects.GetEstimates(project.Id, 1);
Console.WriteLine($"Project {project.Id}: " + string.Join(", ", estimates.HalResource.ResourcePage.GetPageData().Select(e => $"{e.Name} {e.GrandTotal}")));

var status = await new AppVersionStatusClient(factory, queries).GetAsync("droid", "1.1");
Console.WriteLine($"droid 1.1: deprecated {status.HalResource.Depreciated}, expired {status.HalResource.Expired}");

class Factory : IHalClientFactory
{
    private readonly Func<IHalClient> _create;
    public Factory(Func<IHalClient> create) => _create = create;
    public IHalClient Create() => _create();
}
