/*
 * One route point: PLN reading fills gplCoardinate, while FPL and GPX reading fill the decimal
 * coordinates.
 */
namespace GplTransformator
{
    public class CWaypoint
    {
        public string Identifiere = "";
        public string Airwayname = "";
        public bool isUserWaypoint = false;
        public bool isAirway = false;

        public double coardinateLat = 0;
        public double coardinateLon = 0;

        public string gplCoardinate = "";
    }
}
