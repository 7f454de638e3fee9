/*
 * Turns an XML flight plan into one route string. The document's root holds a waypoint-table of
 * waypoint elements, and the result starts with "FPN/RI:" followed by one "F:" entry per point,
 * separated by colons. Tansform stores the root's default namespace in the aw field, then calls
 * GetWaypointList, which uses that field for every element name, so the two must run in that
 * order. GetWaypointList reduces the XML to CWaypoint objects with decimal coordinates, which
 * Tansform formats through CHelper.ConvertDecimalDegreesToSexagesimal. Any failure while reading
 * the XML yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Linq;
using System.Globalization;

namespace GplTransformator
{
    public class CFplTransformer
    {

        /// <summary>
        /// Default namespace of the document being transformed; set at the start of each Tansform
        /// call and prefixed to every element name looked up in GetWaypointList.
        /// </summary>
        private XNamespace aw = null;

        public string Tansform(XDocument xDoc)
        {
            // Get the default namespace of the file.
            aw = xDoc.Root.GetDefaultNamespace();

            List<CWaypoint> waypoints = GetWaypointList(xDoc);

            // Null means the table was missing or some waypoint could not be read.
            if (waypoints == null)
                return "";

            StringBuilder str = new StringBuilder();

            str.Append("FPN/RI:");


            foreach (CWaypoint waypoint in waypoints)
            {
                // A user waypoint is written as its coordinate alone, e.g. 52.8333 and 13.5 give
                // "F:N52500E013300".
                if (waypoint.isUserWaypoint)
                {
                    string lat = CHelper.ConvertDecimalDegreesToSexagesimal(waypoint.coardinateLat, true);
                    string lon = CHelper.ConvertDecimalDegreesToSexagesimal(waypoint.coardinateLon, false);

                    if (string.IsNullOrEmpty(lat) || string.IsNullOrEmpty(lon))
                    {
                        // A user waypoint without a coordinate cannot be written, so the whole
                        // route is dropped rather than returned with a gap.
                        return "";
                    }

                    str.Append("F:" + lat + lon + ":");
                }
                else
                {
                    string lat = CHelper.ConvertDecimalDegreesToSexagesimal(waypoint.coardinateLat, true);
                    string lon = CHelper.ConvertDecimalDegreesToSexagesimal(waypoint.coardinateLon, false);

                    if (!string.IsNullOrEmpty(lat) && !string.IsNullOrEmpty(lon))
                    {
                        str.Append("F:" + waypoint.Identifiere.Trim().ToUpper() + "," + lat + lon + ":");
                    }
                    else 
                    {
                        // A named waypoint falls back to its identifier alone when its coordinate
                        // cannot be formatted.
                        str.Append("F:" + waypoint.Identifiere.Trim().ToUpper() + ":");
                    }
                    
                }

            }
            // Drops the trailing colon after the last entry; with no waypoints it removes the
            // colon of "FPN/RI:" instead, giving "FPN/RI".
            str.Remove(str.Length - 1, 1);
            return str.ToString();
        }


        public List<CWaypoint> GetWaypointList(XDocument xDoc)
        {
            XElement waypointtable = null; 
            List<CWaypoint> waypointList = new List<CWaypoint>();


            try
            {
                // Find "waypoint-table"
                XElement root = xDoc.Root;

                var waypointTables = from el in root.Elements(aw + "waypoint-table")
                                     select el;


                // Only the first waypoint-table under the root is read; with none the method
                // returns null.
                if (waypointTables.Count() > 0)
                {
                    waypointtable = waypointTables.First();
                }
                else
                    return null;


                // Get all waypoints
                var waypoints = from el in waypointtable.Elements(aw + "waypoint")
                                select el;

                foreach (XElement element in waypoints)
                {
                    // First() throws when a waypoint lacks identifier, type, lat or lon, and the
                    // catch below then discards the whole list.
                    XElement element_identifier = element.Elements(aw + "identifier").First();
                    XElement element_type = element.Elements(aw + "type").First();

                    CWaypoint waypoint = new CWaypoint();
                    waypoint.Identifiere = element_identifier.Value.Trim();

                    // A case-insensitive prefix test, so "User" and "USER WAYPOINT" both mark a
                    // user waypoint.
                    if (element_type.Value.ToLower().StartsWith("user"))
                    {
                        waypoint.isUserWaypoint = true;
                        
                        XElement lat = element.Elements(aw + "lat").First();
                        XElement lon = element.Elements(aw + "lon").First();

                        

                        // The invariant culture means lat and lon text must use a dot as decimal
                        // separator, e.g. "52.5", whatever the machine's locale.
                        waypoint.coardinateLat = double.Parse(lat.Value.Trim(), CultureInfo.InvariantCulture);
                        waypoint.coardinateLon = double.Parse(lon.Value.Trim(), CultureInfo.InvariantCulture);
                        waypointList.Add(waypoint);

                    }
                    else
                    {
                        XElement lat = element.Elements(aw + "lat").First();
                        XElement lon = element.Elements(aw + "lon").First();
                        

                        waypoint.coardinateLat = double.Parse(lat.Value.Trim(), CultureInfo.InvariantCulture);
                        waypoint.coardinateLon = double.Parse(lon.Value.Trim(), CultureInfo.InvariantCulture);
                        waypoint.isUserWaypoint = false;
                        waypointList.Add(waypoint);
                    }

                }
            }
            catch (Exception) {


                // A missing element or unparsable number returns null instead of a partial list.
                return null;
            }
            return waypointList;
        }
    }
}
