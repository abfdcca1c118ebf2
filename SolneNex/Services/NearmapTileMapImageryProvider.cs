using System;
using System.Net.Http;
using System.Threading.Tasks;
using PrivoFen.Api.Client.ApiClients;
using SolneNex.Services.MapImagery.Interfaces;

namespace SolneNex.Services.MapImagery.Interfaces
{
    public interface ITileMapImageryProvider
    {
        /// <summary>
        /// The tile's image, or null or empty where there is no imagery.
        /// </summary>
        Task<byte[]> GetTileAsync(int x, int y, int zoom, DateTime? date);
    }
}

namespace SolneNex.Services.MapImagery
{
    /// <summary>
    /// Fetches Nearmap tiles from the tile address that the API's Nearmap config gives, with a
    /// ticket from the API's Nearmap token.
    /// </summary>
    public class NearmapTileMapImageryProvider : ITileMapImageryProvider
    {
        private readonly Lazy<Task<(string url, string ticket)>> _access;

        public NearmapTileMapImageryProvider()
        {
            _access = new Lazy<Task<(string, string)>>(async () =>
            {
                var config = await new NearmapConfigClient(App.HalClientFactory).GetConfigAsync();
                var token = await new NearmapTokenClient(App.HalClientFactory).CreateTokenAsync();
                return (config.HalResource.TileProviderUrl, token.HalResource.Ticket);
            });
        }

        public async Task<byte[]> GetTileAsync(int x, int y, int zoom, DateTime? date)
        {
            var (url, ticket) = await _access.Value;
            var address = url.Replace("{x}", x.ToString()).Replace("{y}", y.ToString()).Replace("{z}", zoom.ToString())
                + $"?ticket={ticket}" + (date.HasValue ? $"&until={date.Value:yyyy-MM-dd}" : "");
            using (var response = await App.HttpClient.GetAsync(address.TrimStart('/')))
                return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync() : null;
        }
    }
}
