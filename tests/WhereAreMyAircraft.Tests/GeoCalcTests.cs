using System;
using WhereAreMyAircraft;
using Xunit;

namespace WhereAreMyAircraft.Tests
{
    public class GeoCalcTests
    {
        private const double FeetInKm = 1000 / 0.3048;

        // Land's End 50°03'59"N 005°42'53"W to John o' Groats 58°38'38"N 003°04'12"W:
        // 968.9 km, initial bearing 009°07'11" on a sphere of radius 6371 km.
        [Fact]
        public void DistanceAndBearingOfKnownPair()
        {
            GeoLocation landsEnd = new GeoLocation(50.06639, -5.71472);
            GeoLocation johnOGroats = new GeoLocation(58.64389, -3.07);

            Assert.Equal(968.9 * FeetInKm, GeoCalc.distanceFeet(landsEnd, johnOGroats), 0.1 * FeetInKm);
            Assert.Equal(9.1197, GeoCalc.degreeBearing(landsEnd, johnOGroats), 0.01);
            // due west gives 270, not -90
            Assert.Equal(270.0, GeoCalc.degreeBearing(0, 10, 0, 0), 1e-9);
        }

        // 53°19'14"N 001°43'47"W, bearing 096°01'18", 124.8 km gives 53°11'18"N 000°08'00"E.
        // Three arguments: nautical miles, altitude kept; four: feet (6076.12 per nm) and the new
        // altitude.
        [Fact]
        public void DestinationPointInNauticalMilesAndFeet()
        {
            GeoLocation start = new GeoLocation(53.32056, -1.72972, 1200);

            GeoLocation byNm = GeoCalc.FindPointAtDistanceFrom(start, 96.02167, 124.8 / 1.852);
            GeoLocation byFeet = GeoCalc.FindPointAtDistanceFrom(start, 96.02167, 124.8 / 1.852 * 6076.12, 500);

            Assert.Equal(53.18833, byNm.Latitude, 0.0005);
            Assert.Equal(0.13333, byNm.Longitude, 0.0005);
            Assert.Equal(1200, byNm.Altitude);
            Assert.Equal(500, byFeet.Altitude);
            Assert.NotSame(start, byNm);
            // crossing the date line keeps the longitude within -180..180
            Assert.Equal(-179.0, GeoCalc.FindPointAtDistanceFrom(new GeoLocation(0, 179), 90, 120.0).Longitude, 0.01);
        }

        [Fact]
        public void AnglesAreConvertedAndWrapped()
        {
            Assert.Equal(180.0, GeoCalc.RadiansToDegrees(Math.PI), 1e-9);
            Assert.Equal(Math.PI / 2, GeoCalc.DegreesToRadians(90), 1e-9);
            Assert.Equal(10.0, GeoCalc.Normalize(370), 1e-9);
            Assert.Equal(270.0, GeoCalc.Normalize(-90), 1e-9);
            Assert.Equal(20.0, GeoCalc.GetAngleBetween(350, 10), 1e-9);
            Assert.Equal(-20.0, GeoCalc.GetAngleBetween(10, 350), 1e-9);
        }
    }
}
