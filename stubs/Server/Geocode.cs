// Stand-in for Google's geocoding service (GET /maps/api/geocode/json?address=City State), in
// the shape GoogleAPI.cs reads: a few cities known by "city state" (state as its code or name),
// ZERO_RESULTS with no results for any other address.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace AlterexServer;

public static class Geocode
{
    static readonly (string city, string code, string state, double lat, double lng)[] Cities =
    {
        ("Austin", "TX", "Texas", 30.2672, -97.7431),
        ("Miami", "FL", "Florida", 25.7617, -80.1918),
        ("Denver", "CO", "Colorado", 39.7392, -104.9903),
        ("Seattle", "WA", "Washington", 47.6062, -122.3321),
        ("Boston", "MA", "Massachusetts", 42.3601, -71.0589),
    };

    static string Plain(string text) => string.Join(" ", (text ?? "").ToLowerInvariant().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));

    public static void Map(WebApplication app) => app.MapGet("/maps/api/geocode/json", (string address) =>
    {
        var wanted = Plain(address);
        var hits = Cities.Where(c => wanted == Plain(c.city + " " + c.code) || wanted == Plain(c.city + " " + c.state)).ToList();
        object Corner(double lat, double lng) => new { lat = Math.Round(lat, 4), lng = Math.Round(lng, 4) };
        object Box(double lat, double lng, double d) => new { northeast = Corner(lat + d, lng + d), southwest = Corner(lat - d, lng - d) };
        var results = hits.Select(c => new
        {
            formatted_address = $"{c.city}, {c.code}, USA",
            geometry = new { bounds = Box(c.lat, c.lng, 0.2), location = new { c.lat, c.lng }, location_type = "APPROXIMATE", viewport = Box(c.lat, c.lng, 0.2) },
        });
        return ServerApp.Json(new { results, status = hits.Count > 0 ? "OK" : "ZERO_RESULTS" });
    });
}
