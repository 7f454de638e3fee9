/*
 * Builds the "FPN/RI:" route string from a flight plan whose root holds a FlightPlan.FlightPlan
 * element of ATCWaypoint entries, keeping airway legs. GetWaypointList reads each entry's id
 * attribute, ATCWaypointType, optional ATCAirway and WorldPosition. It turns the
 * degrees-minutes-seconds position text into the compact form, e.g. "N52324E013407", stored in
 * CWaypoint.gplCoardinate. Tansform must set the aw namespace field first, since every element
 * lookup uses it. It then writes user points as coordinates only, airway points as
 * ".AIRWAY.IDENT,COORD" joined to the previous entry, and other points as "F:IDENT,COORD".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System.Linq;
using System.Globalization;

namespace GplTransformator
{
    public class CPlnTransformer
    {

        /// <summary>
        /// Default namespace of the current document; set by Tansform and used for every element
        /// name in GetWaypointList.
        /// </summary>
        private XNamespace aw = null;

        public string Tansform(XDocument xDoc)
        {
            // Get the default namespace of the file.
            aw = xDoc.Root.GetDefaultNamespace();

            List<CWaypoint> waypoints = GetWaypointList(xDoc);

            if (waypoints == null)
                return "";

            StringBuilder str = new StringBuilder();

            str.Append("FPN/RI:");


            foreach (CWaypoint waypoint in waypoints)
            {
                // An airway point continues the previous entry by replacing its trailing colon. So
                // "F:AAA,N52324E013407:" followed by airway L984 to BBB becomes
                // "F:AAA,N52324E013407.L984.BBB,<coord>:".
                if (waypoint.isAirway)
                {
                    str.Remove(str.Length - 1, 1);
                    str.Append("." + waypoint.Airwayname + "." + waypoint.Identifiere.Trim().ToUpper() + "," + waypoint.gplCoardinate.Trim().ToUpper() + ":");
                }
                else if (waypoint.isUserWaypoint)
                {
                    if (string.IsNullOrEmpty(waypoint.gplCoardinate))
                    {
                        // Without a coordinate a user point has nothing to print, so the whole
                        // route is dropped.
                        return "";
                    }

                    str.Append("F:" + waypoint.gplCoardinate.Trim().ToUpper() + ":");
                }
                else
                {
                    str.Append("F:" + waypoint.Identifiere.Trim().ToUpper() + "," + waypoint.gplCoardinate.Trim().ToUpper() + ":");
                }

            }
            // Drops the colon after the last entry.
            str.Remove(str.Length - 1, 1);
            return str.ToString();
        }


        public List<CWaypoint> GetWaypointList(XDocument xDoc)
        {
            XElement waypointtable = null;
            List<CWaypoint> waypointList = new List<CWaypoint>();

            // str and strMin are scratch values reused for every waypoint and reset after each
            // use.
            string str = "";
            double strMin = 0;
            // Carried across loop passes: isUserWaypoint is reset at the top of each pass, and
            // isAirway is set or cleared by the ATCAirway lookup for each waypoint.
            bool isAirway = false;
            bool isUserWaypoint = false;

            try
            {
                // Find "FlightPlan.FlightPlan"
                XElement root = xDoc.Root;

                var waypointTables = from el in root.Elements(aw + "FlightPlan.FlightPlan")
                                     select el;


                if (waypointTables.Count() > 0)
                {
                    waypointtable = waypointTables.First();
                }
                else
                    return null;


                // Get all waypoints
                var waypoints = from el in waypointtable.Elements(aw + "ATCWaypoint")
                                select el;

                foreach (XElement element in waypoints)
                {
                    isUserWaypoint = false;
                    // A missing id attribute makes .Value throw, which discards the whole list.
                    string elementAttributeValue = element.Attribute("id").Value.Trim();

                    XElement element_type = element.Elements(aw + "ATCWaypointType").First();
                    string ATCWaypointType = element_type.Value.Trim().ToLower();

                    // A case-insensitive prefix test, so any type starting with "user" marks a
                    // user waypoint.
                    if (ATCWaypointType.StartsWith("user"))
                    {
                        isUserWaypoint = true;
                    }

                    XElement element_atcAirway = null;

                    // First() throws when there is no ATCAirway child, so this try serves as the
                    // presence test.
                    try
                    {
                        // Set airway name if exists.
                        element_atcAirway = element.Elements(aw + "ATCAirway").First();
                        isAirway = true;
                    }
                    catch (Exception)
                    {
                        isAirway = false;
                    }

                    CWaypoint waypoint = new CWaypoint();

                    if (isUserWaypoint)
                    {
                        // User points get no identifier; Tansform prints only their coordinate.
                        waypoint.Identifiere = "";
                    }
                    else
                    {
                        waypoint.Identifiere = elementAttributeValue;
                    }

                    XElement element_worldPosition = element.Elements(aw + "WorldPosition").First();

                    // The position text holds comma-separated parts, and only the first two,
                    // latitude and longitude, are used. Each is split on spaces into degrees,
                    // minutes and seconds, e.g. "N52° 32' 24.00\"" gives "N52°", "32'" and
                    // "24.00\"".
                    string[] coardinate = element_worldPosition.Value.Trim().Split(',');

                    string[] coardinateLatStringArray = coardinate[0].Trim().Split(' ');
                    string[] coardinateLonStringArray = coardinate[1].Trim().Split(' ');

                    // Convert

                    #region degree fix

                   
                    coardinateLatStringArray[0] = coardinateLatStringArray[0].Replace("°", string.Empty);
                    // Degrees are zero-padded after the hemisphere letter: "N5" becomes "N05", and
                    // "E13" becomes "E013" below.
                    str = coardinateLatStringArray[0].Substring(1);
                    str = str.PadLeft(2, '0');
                    coardinateLatStringArray[0] = coardinateLatStringArray[0].Substring(0, 1) + str;
                    str = "";

                    coardinateLonStringArray[0] = coardinateLonStringArray[0].Replace("°", string.Empty);
                    str = coardinateLonStringArray[0].Substring(1);
                    str = str.PadLeft(3, '0');
                    coardinateLonStringArray[0] = coardinateLonStringArray[0].Substring(0, 1) + str;
                    str = "";

                    #endregion


                    // Padding before the apostrophe is stripped makes one-digit minutes two
                    // digits. "5'" becomes "05'" and then "05", while "32'" stays "32".
                    coardinateLatStringArray[1] = coardinateLatStringArray[1].PadLeft(3, '0');
                    coardinateLonStringArray[1] = coardinateLonStringArray[1].PadLeft(3, '0');



                    coardinateLatStringArray[1] = coardinateLatStringArray[1].Replace("'", string.Empty);
                    coardinateLonStringArray[1] = coardinateLonStringArray[1].Replace("'", string.Empty);

                    coardinateLatStringArray[2] = coardinateLatStringArray[2].Replace("/", string.Empty);
                    coardinateLatStringArray[2] = coardinateLatStringArray[2].Replace("'", string.Empty);
                    coardinateLatStringArray[2] = coardinateLatStringArray[2].Replace("\"", string.Empty);

                    // Seconds are parsed with the invariant culture after the quote marks are
                    // stripped: "24.00" gives 24.
                    strMin = double.Parse(coardinateLatStringArray[2].Trim(), CultureInfo.InvariantCulture);

                    // Seconds become tenths of a minute, rounded to a whole tenth. 24 gives 4, and
                    // 57 gives 9.5, which Math.Round rounds to the even 10.
                    strMin = (strMin / 60) * 10;

                    strMin = Math.Round(strMin, 0);

                    // Ten tenths carry into the minutes, and 60 minutes carry into the degrees, so
                    // N52° 59' 57" becomes "N53", "00", "0".
                    if (strMin >= 10)
                    {
                        coardinateLatStringArray[2] = "0";
                        coardinateLatStringArray[1] = (int.Parse(coardinateLatStringArray[1], CultureInfo.InvariantCulture) + 1).ToString().PadLeft(2, '0');

                        if (coardinateLatStringArray[1] == "60")
                        {
                            coardinateLatStringArray[1] = "00";
                            coardinateLatStringArray[0] = coardinateLatStringArray[0].Substring(0, 1) + (int.Parse(coardinateLatStringArray[0].Substring(1), CultureInfo.InvariantCulture) + 1).ToString().PadLeft(2, '0');
                        }
                    }
                    else
                    {
                        coardinateLatStringArray[2] = ((int)strMin).ToString(CultureInfo.InvariantCulture);
                    }

                    strMin = 0;

                    coardinateLonStringArray[2] = coardinateLonStringArray[2].Replace("/", string.Empty);
                    coardinateLonStringArray[2] = coardinateLonStringArray[2].Replace("'", string.Empty);
                    coardinateLonStringArray[2] = coardinateLonStringArray[2].Replace("\"", string.Empty);

                    strMin = double.Parse(coardinateLonStringArray[2].Trim(), CultureInfo.InvariantCulture);

                    strMin = (strMin / 60) * 10;
                    strMin = Math.Round(strMin, 0);

                    // Same rounding and carry for longitude, with three-digit degrees when the
                    // carry reaches them.
                    if (strMin >= 10)
                    {
                        coardinateLonStringArray[2] = "0";
                        coardinateLonStringArray[1] = (int.Parse(coardinateLonStringArray[1], CultureInfo.InvariantCulture) + 1).ToString().PadLeft(2, '0');

                        if (coardinateLonStringArray[1] == "60")
                        {
                            coardinateLonStringArray[1] = "00";
                            coardinateLonStringArray[0] = coardinateLonStringArray[0].Substring(0, 1) + (int.Parse(coardinateLonStringArray[0].Substring(1), CultureInfo.InvariantCulture) + 1).ToString().PadLeft(3, '0');
                        }
                    }
                    else
                    {
                        coardinateLonStringArray[2] = ((int)strMin).ToString(CultureInfo.InvariantCulture);
                    }

                    strMin = 0;
                    


                    // Joins the six parts, e.g. "N52" "32" "4" "E013" "40" "7" gives
                    // "N52324E013407".
                    waypoint.gplCoardinate = coardinateLatStringArray[0] + coardinateLatStringArray[1] + coardinateLatStringArray[2] + coardinateLonStringArray[0] + coardinateLonStringArray[1] + coardinateLonStringArray[2];


                    // An ATCAirway child takes precedence over the user type, so such a point is
                    // written as an airway leg.
                    if (isAirway)
                    {
                        waypoint.Airwayname = element_atcAirway.Value.ToUpper();
                        waypoint.isUserWaypoint = false;
                        waypoint.isAirway = true;
                        isAirway = false;

                    }
                    else if (isUserWaypoint)
                    {

                        waypoint.isAirway = false;
                        waypoint.isUserWaypoint = true;
                        isUserWaypoint = false;


                    }
                    else
                    {
                        waypoint.isUserWaypoint = false;
                        waypoint.isAirway = false;
                    }

                    waypointList.Add(waypoint);




                }
            }
            catch (Exception)
            {


                // A missing element, short position text or unparsable number discards the whole
                // list, and Tansform then returns an empty string.
                return null;
            }


            return waypointList;
        }
    }
}
