/*
 * Checks that each of the four transformers turns a small sample route into "FPN/RI" text, with
 * entries separated by ":F:". Coordinates are written as the hemisphere letter, two latitude or
 * three longitude degree digits, then minutes to one decimal with the point dropped. For example,
 * 52.362222 gives 0.362222 × 60 = 21.73 minutes, which becomes N52217.
 */
using System.Xml.Linq;
using Xunit;

namespace GplTransformator.Tests
{
    public class TransformerTests
    {
        [Fact]
        public void FplGivesAirportWithCoordinateAndUserWaypointAsCoordinateOnly()
        {
            XDocument xDoc = XDocument.Parse(
                "<flight-plan xmlns=\"http://www8.garmin.com/xmlschemas/FlightPlan/v1\"><waypoint-table>" +
                "<waypoint><identifier>scel</identifier><type>AIRPORT</type><lat>-33.5</lat><lon>-70.25</lon></waypoint>" +
                "<waypoint><identifier>USR001</identifier><type>USER WAYPOINT</type><lat>52.362222</lat><lon>13.500556</lon></waypoint>" +
                "</waypoint-table></flight-plan>");

            // -33.5 becomes S33 and 30.0 minutes, so S33300; -70.25 becomes W070150. The airport
            // keeps its upper-cased identifier before the coordinate, while the user waypoint gets
            // the coordinate alone.
            Assert.Equal("FPN/RI:F:SCEL,S33300W070150:F:N52217E013300", new CFplTransformer().Tansform(xDoc));
        }

        [Fact]
        public void GpxGivesEachRoutePointWithUpperCaseName()
        {
            XDocument xDoc = XDocument.Parse(
                "<gpx xmlns=\"http://www.topografix.com/GPX/1/1\"><rte>" +
                "<rtept lat=\"52.362222\" lon=\"13.500556\"><name>eddb</name></rtept>" +
                "<rtept lat=\"50.033333\" lon=\"8.570556\"><name>eddf</name></rtept>" +
                "<rtept lat=\"52.999999\" lon=\"-8.999999\"><name>wp1</name></rtept>" +
                "</rte></gpx>");

            // 52.999999 is 59.99994 minutes, which rounds to 60.0 and carries into the degrees,
            // giving N53000 rather than N52600.
            Assert.Equal("FPN/RI:F:EDDB,N52217E013300:F:EDDF,N50020E008342:F:WP1,N53000W009000", new CGpxTransformer().Tansform(xDoc));
        }

        [Fact]
        public void PlnJoinsAirwayAndUserWaypointAndCarriesSecondsIntoMinutes()
        {
            XDocument xDoc = XDocument.Parse(
                "<SimBase.Document><FlightPlan.FlightPlan>" +
                "<ATCWaypoint id=\"EDDB\"><ATCWaypointType>Airport</ATCWaypointType><WorldPosition>N52° 21' 44.00\",E13° 30' 2.00\",+000157.00</WorldPosition></ATCWaypoint>" +
                "<ATCWaypoint id=\"WP1\"><ATCWaypointType>User</ATCWaypointType><WorldPosition>N51° 5' 59.00\",E12° 57' 34.00\",+000000.00</WorldPosition></ATCWaypoint>" +
                "<ATCWaypoint id=\"ERNAS\"><ATCWaypointType>Intersection</ATCWaypointType><WorldPosition>N50° 40' 12.00\",E9° 2' 3.00\",+000000.00</WorldPosition><ATCAirway>t161</ATCAirway></ATCWaypoint>" +
                "<ATCWaypoint id=\"EDDH\"><ATCWaypointType>Airport</ATCWaypointType><WorldPosition>N53° 59' 58.00\",E9° 59' 59.00\",+000053.00</WorldPosition></ATCWaypoint>" +
                "</FlightPlan.FlightPlan></SimBase.Document>");

            // Seconds are folded into minutes: 21' 44" is 21.73 minutes, giving 217. An airway on
            // a waypoint is upper-cased and joined to the previous entry as ".T161.ERNAS". At
            // EDDH, 59' 58" rounds to 60.0 minutes and carries, giving N54000 and E010000.
            Assert.Equal("FPN/RI:F:EDDB,N52217E013300:F:N51060E012576.T161.ERNAS,N50402E009020:F:EDDH,N54000E010000", new CPlnTransformer().Tansform(xDoc));
        }

        [Fact]
        public void SkyvectorGivesIdentsCoordinatesAndAirways()
        {
            // SkyVector coordinates are DDMMSS: 523224N is 52° 32' 24", which is 32.4 minutes,
            // giving N52324. Bare identifiers get no coordinate.
            Assert.Equal("FPN/RI:F:EDDB:F:N52324E013407.T161.ERNAS:F:EDDF", new CSkyvectorTransform().Transform("EDDB 523224N0134042E T161 ERNAS EDDF"));
            Assert.Equal("FPN/RI:F:EDDH:F:N54000E010000:F:EDDW", new CSkyvectorTransform().Transform("EDDH 535958N0095959E EDDW"));
        }

        [Fact]
        public void UnreadableInputGivesEmptyString()
        {
            // Documents without the expected route elements, and a lone identifier, yield an empty
            // string.
            Assert.Equal("", new CFplTransformer().Tansform(XDocument.Parse("<flight-plan><route /></flight-plan>")));
            Assert.Equal("", new CGpxTransformer().Tansform(XDocument.Parse("<gpx><wpt lat=\"1\" lon=\"2\" /></gpx>")));
            Assert.Equal("", new CPlnTransformer().Tansform(XDocument.Parse("<SimBase.Document><Descr /></SimBase.Document>")));
            Assert.Equal("", new CSkyvectorTransform().Transform("EDDB"));
        }
    }
}
