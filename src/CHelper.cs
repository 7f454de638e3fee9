/*
 * Converts coordinates into the compact form the route strings use. That form is a hemisphere
 * letter, degrees (two digits for latitude, three for longitude), whole minutes and one digit of
 * tenths of a minute, e.g. "N52324E013407". ConvertSkyvectorStringCoordinat starts from a
 * degrees-minutes-seconds token, and ConvertDecimalDegreesToSexagesimal from a decimal-degree
 * number. Both return an empty string when conversion throws. The two patterns classify route
 * tokens in CSkyvectorTransform.
 */
using System;

namespace GplTransformator
{
    public static class CHelper
    {
        /// <summary>
        /// Six digits plus nine digit-or-hemisphere characters, e.g. "523224N0134042E": latitude
        /// DDMMSS plus letter, then longitude DDDMMSS plus letter.
        /// </summary>
        public const string regExSkyvectorCooardinate = "^\\d\\d\\d\\d\\d\\d[0-9NEWS]{9}$";
        /// <summary>
        /// One uppercase letter followed by digits, e.g. "L984".
        /// </summary>
        public const string regExAirway = "^[A-Z][0-9]+$";


        public static string ConvertSkyvectorStringCoordinat(string stringInput)
        {
            stringInput = stringInput.Trim();

            string str = "";

            try
            {
                // The first seven characters are latitude degrees, minutes, seconds and
                // hemisphere; the rest is longitude.
                string strLat = stringInput.Substring(0, 7);
                string strLon = stringInput.Substring(7);



                // N 5232.4'  E 01340.7'
                string outLat = strLat.Substring(strLat.Length - 1, 1);
                outLat += strLat.Substring(0, 2);

                str = strLat.Substring(2, 2);
                string minSec = strLat.Substring(4, 2);

                double minSecD = double.Parse(minSec);
                // Seconds become tenths of a minute. 24 s gives 4, while 57 s gives 9.5, which
                // Math.Round rounds to the even 10, so a carry branch below runs.
                minSecD = Math.Round((minSecD / 60) * 10, 0);

                // Carry into the degrees: "525957N" gives "N53000".
                if (minSecD >= 10 && str == "59")
                {
                    outLat = outLat.Substring(0, 1) + (int.Parse(strLat.Substring(0, 2)) + 1).ToString().PadLeft(2, '0') + "000";
                }
                else if (minSecD >= 10)
                {
                    // Carry into the minutes: "523257N" gives "N52330".
                    outLat += (int.Parse(str) + 1).ToString().PadLeft(2, '0');
                    outLat += "0";
                }
                else
                {
                    string strSec = minSecD.ToString();
                    outLat += str;
                    outLat += strSec;
                }



                // Lon
                str = "";
                string outLon = strLon.Substring(strLon.Length - 1, 1);
                outLon += strLon.Substring(0, 3);

                str = strLon.Substring(3, 2);
                string minSecLon = strLon.Substring(5, 2);
  
                double minSecLonD = double.Parse(minSecLon);
                minSecLonD = Math.Round((minSecLonD / 60) * 10, 0);

                // Same carry logic as latitude, with three-digit degrees.
                if (minSecLonD >= 10 && str == "59")
                {
                    outLon = outLon.Substring(0, 1) + (int.Parse(strLon.Substring(0, 3)) + 1).ToString().PadLeft(3, '0') + "000";
                }
                else if (minSecLonD >= 10)
                {
                    outLon += (int.Parse(str) + 1).ToString().PadLeft(2, '0');
                    outLon += "0";
                }
                else
                {
                    string strSec = minSecLonD.ToString();
                    outLon += str;
                    outLon += strSec;
                }


                return outLat + outLon;
            }
            catch (Exception)
            {

                return "";
            }
        }


        public static string ConvertDecimalDegreesToSexagesimal(double decimalValueToConvert, bool lat)
        {
            try
            {
                // N E Osn. ganze Zahl   52,83333333333

                //aus:
                //       0.83333333333 * 60    49.99999999999

                //       49,99999999999


                int ganzeZahl = (int)decimalValueToConvert;
                // The fraction of a degree in minutes: 52.8333333 gives 49.99999..., which rounds
                // to 50.0.
                double restMin = (decimalValueToConvert - ganzeZahl) * 60;
                restMin = Math.Round(restMin, 1);


                // The sign is dropped here and read again from the original value below, so -0.5,
                // whose whole part is 0, still becomes "S00300".
                restMin = Math.Abs(restMin);
                ganzeZahl = Math.Abs(ganzeZahl);

                // Rounding can reach 60.0. For example 10.99999 gives 59.99994, which rounds to
                // 60.0 and becomes 0 minutes and one more degree.
                if (restMin >= 60)
                {
                    restMin = 0;
                    ganzeZahl++;
                }



                string restString = restMin.ToString();

                // ToString follows the current culture, so both separators are stripped, leaving
                // minutes and tenths as digits: 40.7 gives "407".
                restString = restString.Replace(",", "");
                restString = restString.Replace(".", "");


                // Pads single-digit minutes: 5.3 gives "053".
                if (restMin < 10)
                    restString = "0" + restString;


                // Whole minutes print without a tenth digit, so one is added: 50 gives "500", 5
                // gives "050".
                if (restString.Length < 3)
                    restString = restString + "0";


                if (lat && decimalValueToConvert < 0)
                {
                    string strInt = ganzeZahl.ToString("D2");

                    return "S" + strInt + restString;
                }
                else if (lat && decimalValueToConvert >= 0)
                {
                    string strInt = ganzeZahl.ToString("D2");

                    return "N" + strInt + restString;
                }
                else if (!lat && decimalValueToConvert < 0)
                {
                    string strInt = ganzeZahl.ToString("D3");

                    return "W" + strInt + restString;
                }
                else if (!lat && decimalValueToConvert >= 0)
                {
                    string strInt = ganzeZahl.ToString("D3");

                    return "E" + strInt + restString;
                }

                
            }
            catch (Exception)
            {

                return "";
            }

            // Reached only when none of the four sign tests holds.
            return "";
            
        }
    }
}
