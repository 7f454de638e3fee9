/*
 * Turns space-separated route text into the "FPN/RI:" string. Tokens matching the coordinate
 * pattern are converted by CHelper.ConvertSkyvectorStringCoordinat. Tokens matching the airway
 * pattern join the neighbouring entries with dots, and anything else is copied as an identifier.
 * For example, "AAA L984 BBB" becomes "FPN/RI:F:AAA.L984.BBB".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GplTransformator
{
    public class CSkyvectorTransform
    {
        public string Transform(string strInput)
        {

            StringBuilder str = new StringBuilder();

            bool noF = false;


            strInput = strInput.Trim();
            // Three passes shorten runs of spaces, and any empty tokens still left after Split are
            // skipped in the loop.
            strInput = strInput.Replace("  ", " ");
            strInput = strInput.Replace("  ", " ");
            strInput = strInput.Replace("  ", " ");


            List<string> lstString = strInput.Split(' ').ToList();

            // Fewer than two tokens give an empty result.
            if (lstString.Count < 2)
                return "";

            str.Append("FPN/RI:");


            foreach (string strTmp in lstString)
            {
                if (string.IsNullOrEmpty(strTmp))
                {
                    continue;
                }


                else if (Regex.IsMatch(strTmp, CHelper.regExSkyvectorCooardinate))
                {

                    // noF is set after an airway token, so the token after it continues the airway
                    // entry without its own "F:".
                    if (noF)
                    {
                        noF = false;
                    }
                    else
                    {
                        str.Append("F:");
                    }
                    str.Append(CHelper.ConvertSkyvectorStringCoordinat(strTmp));
                    str.Append(":");
                }
                else if (Regex.IsMatch(strTmp, CHelper.regExAirway))
                {
                    // replace last ":" with "."
                    str.Replace(":", ".", str.Length - 1, 1);

                    str.Append(strTmp);
                    str.Append(".");
                    noF = true;
                }
                else
                {
                    if (noF)
                    {
                        noF = false;
                    }
                    else
                    {
                        str.Append("F:");
                    }

                    str.Append(strTmp);
                    str.Append(":");
                }

            }

            // Drops the trailing colon.
            str.Remove(str.Length - 1, 1);

            return str.ToString();
        }
    }
}
