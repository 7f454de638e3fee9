/*
 * Converts one flight route source into a single route string and prints it. When there is exactly
 * one argument, its file extension chooses the FPL, GPX or PLN reader. Any other input, including
 * several arguments, is treated as SkyVector route text. Failures and empty results go to standard
 * error with exit code 1.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace GplTransformator
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("Usage: GplTransformator <file.fpl | file.gpx | file.pln | SkyVector route text>");
                return 1;
            }

            // The extension is only looked at with exactly one argument, so "EDDB T161 EDDF" given
            // as three arguments yields "" and is joined back into text; a lone "EDDB" has no
            // extension and also goes to SkyVector.
            string extension = args.Length == 1 ? Path.GetExtension(args[0]).ToLower() : "";
            string route = "";

            try
            {
                if (extension == ".fpl")
                {
                    route = new CFplTransformer().Tansform(XDocument.Load(args[0]));
                }
                else if (extension == ".gpx")
                {
                    route = new CGpxTransformer().Tansform(XDocument.Load(args[0]));
                }
                else if (extension == ".pln")
                {
                    route = new CPlnTransformer().Tansform(XDocument.Load(args[0]));
                }
                else
                {
                    route = new CSkyvectorTransform().Transform(string.Join(" ", args));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            // The transformers return an empty string for input they cannot read, so that case
            // becomes an error here.
            if (string.IsNullOrEmpty(route))
            {
                Console.Error.WriteLine("No route could be read.");
                return 1;
            }

            Console.WriteLine(route);
            return 0;
        }
    }
}
