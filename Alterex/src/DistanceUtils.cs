/*
 * Converts mileages into latitude and longitude degree spans on a spherical Earth, and measures
 * the great-circle distance in miles between two coordinates.
 */
using System;

namespace Alterex {
	public static class DistanceUtils {

		/// <summary>
		/// Dividing by the Earth radius gives radians, which are then turned into degrees; 1 mile
		/// gives about 0.0145 degrees.
		/// </summary>
		public static double MilesToLatitudeDegrees(double miles) {
			double earthRadius = 3960.0; // in miles
			double radiansToDegrees = 180.0 / Math.PI;
			return (miles / earthRadius) * radiansToDegrees;
		}

		public static double MilesToLongitudeDegrees(double miles, double atLatitude) {
			var earthRadius = 3960.0; // in miles
			var degreesToRadians = Math.PI / 180.0;
			var radiansToDegrees = 180.0 / Math.PI;
			// The radius shrinks by cos(latitude), so at 60° one mile spans about 0.029 degrees,
			// and spans grow without bound near ±90°.
			var radiusAtLatitude = earthRadius * Math.Cos(atLatitude * degreesToRadians);
			return (miles / radiusAtLatitude) * radiansToDegrees;
		}

		public static double CalDistanceByLatlongs(double Lat1, double Long1, double Lat2, double Long2) {
			var radianLat1 = Lat1 * Math.PI / 180;
			var radianLong1 = Long1 * Math.PI / 180;
			var radianLat2 = Lat2 * Math.PI / 180;
			var radianLong2 = Long2 * Math.PI / 180;

			var R = 6376.5; // km
			var dLat = radianLat2 - radianLat1; ;
			var dLong = radianLong2 - radianLong1;
			// Haversine formula: a is the squared half-chord and c the central angle in radians.
			var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(radianLat1) * Math.Cos(radianLat2) * Math.Sin(dLong / 2) * Math.Sin(dLong / 2);
			var c = 2 * Math.Asin(Math.Sqrt(a));
			// Kilometres divided by 1.609344 give miles.
			var d = (R * c) / 1.609344;

			return d; // returns the distance in mile
		}
	}
}
