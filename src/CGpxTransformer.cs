/*
 * Builds the same "FPN/RI:" route string from a GPX document. It takes the first rte element under
 * the root and turns each rtept into an "F:NAME,COORD" entry. Tansform sets the aw namespace field
 * before calling GetWaypointList, which needs it for every element name. Coordinates are read as
 * decimal degrees and formatted by CHelper.ConvertDecimalDegreesToSexagesimal, and no point is
 * treated as a user waypoint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Linq;
using System.Globalization;

namespace GplTransformator
{
    public class CGpxTransformer
    {

        private XNamespace aw = null;

        public string Tansform(XDocument xDoc)
        {
            aw = xDoc.Root.GetDefaultNamespace();

            List<CWaypoint> waypoints = GetWaypointList(xDoc);

            if (waypoints == null)
                return "";

            StringBuilder str = new StringBuilder();

            str.Append("FPN/RI:");


            foreach (CWaypoint waypoint in waypoints)
            {
                string lat = CHelper.ConvertDecimalDegreesToSexagesimal(waypoint.coardinateLat, true);
                string lon = CHelper.ConvertDecimalDegreesToSexagesimal(waypoint.coardinateLon, false);

                // When formatting fails the entry keeps just the name, e.g. "F:ABC".
                if (string.IsNullOrEmpty(lat) || string.IsNullOrEmpty(lon))
                {
                    str.Append("F:" + waypoint.Identifiere.Trim().ToUpper() + ":");
                }
                else
                {
                    str.Append("F:" + waypoint.Identifiere.Trim().ToUpper() + "," + lat + lon + ":");
                }
              
            }
            // Removes the colon after the last entry.
            str.Remove(str.Length - 1, 1);
            return str.ToString();
        }


        public List<CWaypoint> GetWaypointList(XDocument xDoc)
        {
            XElement waypointtable = null; 
            List<CWaypoint> waypointList = new List<CWaypoint>();


            try
            {
                // Find "rte"
                XElement root = xDoc.Root;

                var waypointTables = from el in root.Elements(aw + "rte")
                                     select el;


                if (waypointTables.Count() > 0)
                {
                    waypointtable = waypointTables.First();
                }
                else
                    return null;

                // Get all waypoints
                var waypoints = from el in waypointtable.Elements(aw + "rtept")
                                select el;

                foreach (XElement element in waypoints)
                {
                    // Every rtept needs a name child; otherwise First() throws and the whole list
                    // is discarded.
                    XElement element_identifier = element.Elements(aw + "name").First();
           
                    CWaypoint waypoint = new CWaypoint();
                    waypoint.Identifiere = element_identifier.Value.Trim();

                    // Unprefixed XML attributes are in no namespace, so lat and lon are looked up
                    // without aw. A missing attribute makes .Value throw, which the catch below
                    // turns into null.
                    XAttribute lat = element.Attribute("lat");
                    XAttribute lon = element.Attribute("lon");

                    // Parsed with the invariant culture, so "52.5" reads as 52.5 on any locale.
                    waypoint.coardinateLat = double.Parse(lat.Value.Trim(), CultureInfo.InvariantCulture);
                    waypoint.coardinateLon = double.Parse(lon.Value.Trim(), CultureInfo.InvariantCulture);
                    waypointList.Add(waypoint);
                }
            }
            catch (Exception) {


                return null;
            }
            return waypointList;
        }
    }
}
