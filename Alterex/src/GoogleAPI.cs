/*
 * Looks up coordinates for a city and state through the Google geocoding JSON service.
 * GetCoordinateFromCitySate builds the request URL, sends it through
 * HttpClientSingleton.GetInstance, and deserializes the body into GeoCodeResponse, whose status
 * setter derives success.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Alterex
{
    public class Coordinate
    {
        public double lat { get; set; }

        public double lng { get; set; }
    }
    public class BoundsModel
    {
        public Coordinate northeast { get; set; }

        public Coordinate southwest { get; set; }
    }
    public class GeometryModel
    {
        public BoundsModel bounds { get; set; }
        public Coordinate location { get; set; }

        public string location_type { get; set; }
        public BoundsModel viewport { get; set; }
    }

    public class OneResultInGeoCode
    {
        public GeometryModel geometry { get; set; }
    }

    public class GeoCodeResponse
    {
        public bool success { get; set; }
        string mstatus = "";
        /// <summary>
        /// Json.NET assigns properties through their setters, so success becomes true only when
        /// status equals "OK" in any letter case; "ok" counts, "ZERO_RESULTS" does not.
        /// </summary>
        public string status { get { return mstatus; } set { mstatus = value; success = String.Compare(mstatus, "OK", StringComparison.OrdinalIgnoreCase) == 0; } }
        public string message { get; set; }
        public List<OneResultInGeoCode> results { get; set; }
    }

    public static class GoogleAPI
    {
        /// <summary>
        /// Scheme and host of the geocoding service, without a trailing slash.
        /// </summary>
        public static string Host = "http://maps.googleapis.com";

        /// <summary>
        /// Return the geometry information(latitude, logitude) from City and State information
        /// </summary>
        public static async Task<GeoCodeResponse> GetCoordinateFromCitySate(string City, string State)
        {
            // City and State are inserted as given and joined by %20, so "Austin" and "TX" give
            // .../geocode/json?address=Austin%20TX&sensor=false.
            string url = Host + "/maps/api/geocode/json?address=" + City + "%20" + State + "&sensor=false";
            try
            {
                var result = await HttpClientSingleton.GetInstance.GetAsync(url);
                var resultString = await result.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<GeoCodeResponse>(resultString);
            }
            catch (Exception)
            {
                // Setting status here runs its setter, so success is false and results stays null.
                // An HTTP error reply does not throw, so its body is deserialized above instead.
                return new GeoCodeResponse() { status = "Not Success" , message = "Failed to get the location from city , state"}; 
            }
        }

    }

}
