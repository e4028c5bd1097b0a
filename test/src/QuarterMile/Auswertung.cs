/*
 * Turns a stream of GPS fixes into drag-run results. NewPos runs once per fix. It waits for a
 * standstill fix below 5 km/h, marks the start at the first fix at or above 5 km/h, and then
 * estimates an earlier zero-speed tick (realstart) from a later, faster fix. Once realstart is
 * known, each fix is logged, and speed thresholds and distances from the standstill position are
 * interpolated against the previous fix (lastpos) to give seconds counted from realstart. SetDOP
 * adds readings only after the start, and ds holds both logged tables.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.WindowsMobile.Status;

namespace QuarterMile
{
    public class Calc
    {
        /// <summary>
        /// Speed log with one row per logged fix. Rows are not in tick order: the start fix comes
        /// first, and the synthetic 0 km/h row at realstart, which is earlier, is added after it.
        /// </summary>
        public DataTable dtGeschwindigkeit;
        /// <summary>
        /// One row per distance mark reached, holding the mark in metres (201, 402, 1000) and its
        /// interpolated tick.
        /// </summary>
        public DataTable dtStrecke;
        public DataSet ds;

        [DllImport("coredll.dll", EntryPoint = "MessageBeep", SetLastError = true)]
        private static extern void MessageBeep(int type);

        public bool valid = true;

        /// <summary>
        /// Estimated tick of zero speed. While it is 0, NewPos does nothing past its phase
        /// handling.
        /// </summary>
        public int realstart = 0;
        /// <summary>
        /// Tick of the first fix at or above 5 km/h that follows a standstill fix; 0 means the run
        /// has not begun.
        /// </summary>
        public int start = 0;
        /// <summary>
        /// Speed of the start fix, used as the base for the realstart estimate.
        /// </summary>
        double startkmh = 0;
        int ende = 0;

        /// <summary>
        /// Seconds from realstart to 100 km/h. It stays 0 until reached, and the nonzero value then
        /// stops it from being overwritten; the same holds for kmh160 to kmh300.
        /// </summary>
        public double kmh100 = 0;

        /// <summary>
        /// Mark times are in seconds from realstart; the _kmh fields hold the speed of the fix that
        /// crossed the mark, not an interpolated speed.
        /// </summary>
        public double achtelmeile = 0;
        public double achtelmeile_kmh = 0;
        public double viertelmeile = 0;
        public double viertelmeile_kmh = 0;
        public double distance = 0;

        /// <summary>
        /// Sum and count give the mean dilution of precision, and max holds the largest reading.
        /// </summary>
        public double hdopsum = 0;
        public double hdopcount = 0;
        public double hdopmax = 0;

        public double kmh160 = 0;
        public double kmh200 = 0;
        public double kmh250 = 0;
        public double kmh300 = 0;

        public double einkm = 0;
        public double einkm_kmh = 0;

        public double VMAX = 0;

        /// <summary>
        /// Previous fix, set in NewPos's finally block even when processing throws, so the
        /// interpolation helpers compare against the fix just before.
        /// </summary>
        public Position lastpos = null;
        /// <summary>
        /// Last fix below 5 km/h before the start; all distances are measured from it.
        /// </summary>
        Position startpos = null;
        public DateTime StartDatum = DateTime.Now;

        /// <summary>
        /// Set when the first fix after the start is passed over, so realstart is estimated from
        /// the second or a later fix.
        /// </summary>
        public bool datensatzausgelassen = false;
        public int startpostickcountdelta = 0;

        public Calc()
        {
            InitDataTable();
        }

        /// <summary>
        /// Creates new empty tables inside a new DataSet; LoadDataFromDB fills these same tables.
        /// </summary>
        public void InitDataTable()
        {
            dtGeschwindigkeit = new DataTable("Geschwindigkeit");
            dtGeschwindigkeit.Columns.Add("TickCount", typeof(int));
            dtGeschwindigkeit.Columns.Add("kmh", typeof(double));

            dtStrecke = new DataTable("Strecke");
            dtStrecke.Columns.Add("TickCount", typeof(int));
            dtStrecke.Columns.Add("distance", typeof(double));

            ds = new DataSet("ds");
            ds.Tables.Add(dtGeschwindigkeit);
            ds.Tables.Add(dtStrecke);
        }

        void SaveKmh(Position pos)
        {
            DataRow dr = dtGeschwindigkeit.NewRow();
            dr["TickCount"] = pos.time;
            dr["kmh"] = pos.kmh;
            dtGeschwindigkeit.Rows.Add(dr);
        }

        void SaveStrecke(double distance, int tickcount)
        {
            DataRow dr = dtStrecke.NewRow();
            dr["TickCount"] = tickcount;
            dr["distance"] = distance;
            dtStrecke.Rows.Add(dr);
        }

        /// <summary>
        /// Readings arriving before start is set are ignored, so standing time does not enter the
        /// average.
        /// </summary>
        public void SetDOP(double hdop)
        {
            if (start > 0)
            {
                hdopsum += hdop;
                hdopcount++;

                if (hdopmax < hdop)
                    hdopmax = hdop;
            }
        }

        public void NewPos(Position pos)
        {
            try
            {
                int diff;
            
                int tickabzug = 0;
                // While start is 0, each fix below 5 km/h replaces startpos, so the reference
                // becomes the last slow fix before moving.
                if (start == 0 && pos.kmh < 5)
                {
                    Debug.WriteLine("Startpos");
                    startpos = pos;
                    startpostickcountdelta = pos.time - Environment.TickCount;
                }
                else if (start == 0 && startpos != null && pos.kmh >= 5)
                {
                    // The start fix is logged, but measuring waits until realstart is estimated.
                    MessageBeep(0);
                    start = pos.time;
                    StartDatum = DateTime.Now;
                    startkmh = pos.kmh;
                    Debug.WriteLine("Start");
                    SaveKmh(pos);
                }
                else if (start > 0 && realstart == 0)
                {
                    Debug.WriteLine("Realstart");

                    // A fix no faster than the start fix shows no rise to work back from, so
                    // the estimate waits for a later one.
                    if (datensatzausgelassen && pos.kmh > startkmh)
                    {
                        // Milliseconds between the start fix and this fix.
                        diff = pos.time - start;
                        double kmhUnterschied = pos.kmh - startkmh;
                        

                        // Both branches work back to an estimated zero-speed tick. Example for
                        // the else branch: start 1000 at 6 km/h and this fix at 1500 with 16 km/h
                        // give a 10 km/h rise, so 500 / 10 * 16 = 800 ms from standstill to this
                        // fix, and realstart is 1500 - 800 = 700. Example for this branch: 8 then
                        // 12 km/h gives a 4 km/h rise, so 1500, and realstart is 1000 - (1000 +
                        // 1500) / 3 = 166.
                        if (kmhUnterschied < startkmh)
                        {
                            double schaetz2 = (diff / kmhUnterschied * pos.kmh);
                            realstart = (int)(start - ((diff * 2 + schaetz2) / 3));
                        }
                        else
                        {
                            double schaetz2 = (diff / kmhUnterschied * pos.kmh);
                            realstart = (int)(pos.time - schaetz2);
                        }

                        // Synthetic 0 km/h row at the estimated start, so the speed log begins at
                        // standstill.
                        Position newpos = new Position();
                        newpos.time = realstart;
                        newpos.kmh = 0;

                        SaveKmh(newpos);
                    }
                    else
                        datensatzausgelassen = true;
                }

                // Nothing is logged or measured until realstart exists.
                if (realstart == 0)
                    return;

                SaveKmh(pos);

                if (VMAX < pos.kmh)
                    VMAX = pos.kmh;

                // Each threshold is taken once, at the first fix reaching it, and interpolated
                // back to the crossing moment.
                if (kmh100 == 0 && pos.kmh >= 100)
                {
                    kmh100 = TimeCorrectKmh(pos, 100);

                    MessageBeep(1);
                }
                if (kmh160 == 0 && pos.kmh >= 160)
                {
                    kmh160 = TimeCorrectKmh(pos, 160);
                }
                if (kmh200 == 0 && pos.kmh >= 200)
                {
                    kmh200 = TimeCorrectKmh(pos, 200);
                }
                if (kmh250 == 0 && pos.kmh >= 250)
                {
                    kmh250 = TimeCorrectKmh(pos, 250);
                }
                if (kmh300 == 0 && pos.kmh >= 300)
                {
                    kmh300 = TimeCorrectKmh(pos, 300);
                }

                if (startpos != null)
                {
                    distance = Distance(startpos, pos);

                    // Distance returns kilometres: 0.201168 km is an eighth mile and 0.402336 km a
                    // quarter mile.
                    if (achtelmeile == 0 && distance >= 0.201168)
                    {
                        tickabzug = TimeCorrectDistance(pos, 0.201168);
                        // For example, an interpolated tick of 9200 with realstart 700 gives 8.5
                        // s.
                        achtelmeile = (tickabzug - realstart) / 1000d;
                        achtelmeile_kmh = pos.kmh;
                        SaveStrecke(201, tickabzug);
                    }
                    if (viertelmeile == 0 && distance >= 0.402336)
                    {
                        tickabzug = TimeCorrectDistance(pos, 0.402336);
                        viertelmeile = (tickabzug - realstart) / 1000d;
                        viertelmeile_kmh = pos.kmh;
                        SaveStrecke(402, tickabzug);
                    }
                    if (einkm == 0 && distance >= 1)
                    {
                        tickabzug = TimeCorrectDistance(pos, 1);
                        einkm = (tickabzug - realstart) / 1000d;
                        einkm_kmh = pos.kmh;
                        SaveStrecke(1000, tickabzug);
                    }
                }

                
            }
            catch (Exception e)
            {
                // Errors go only to debug output; the fix is dropped, but lastpos still advances.
                Debug.WriteLine(e.ToString());
            }
            finally
            {
                lastpos = pos;
            }
        }

        /// <summary>
        /// Linear interpolation on distance. Example: lastpos at 0.195 km, tick 8000, and pos at
        /// 0.205 km, tick 8500, give 50000 ms per km. The 0.003832 km overshoot past 0.201168 is
        /// then 191.6 ms, giving tick 8308.
        /// </summary>
        private int TimeCorrectDistance(Position pos, double distance)
        {

            double distanceFirst = Distance(startpos, lastpos);
            double distanceLast = Distance(startpos, pos);

            double deltaDistance = distanceLast - distanceFirst;
            double deltaTime = pos.time - lastpos.time;
            double corrigiert = distanceLast - distance;

            double corrigiertTime = deltaTime / deltaDistance * corrigiert;

            return (int)(pos.time - corrigiertTime);
        }

        /// <summary>
        /// Same interpolation on speed, returned as seconds from realstart. Example: 96 km/h at
        /// 5000 and 104 km/h at 5400 give 400 / 8 * 4 = 200 ms back, so tick 5200; with realstart
        /// 700 the result is 4.5 s.
        /// </summary>
        private double TimeCorrectKmh(Position pos, int kmh)
        {
            double deltakmh = pos.kmh - lastpos.kmh;
            double deltaTime = pos.time - lastpos.time;
            double corrigiertkmh = pos.kmh - kmh;
            double corrigiertTime = deltaTime / deltakmh * corrigiertkmh;

            int tickCount = (int)(pos.time - corrigiertTime);

            return (tickCount - (double)realstart) / 1000.0;
        }

        /// <summary>
        /// Returns 0 when either fix is missing, as when no standstill fix was seen.
        /// </summary>
        private double Distance(Position p1, Position p2)
        {
            if (p1 == null || p2 == null) return 0D;
            return Distance(p1.lat, p1.lng, p2.lat, p2.lng, 'K');
        }

        /// <summary>
        /// Spherical law of cosines. The central angle in degrees is multiplied by 60 nautical
        /// miles per degree and by 1.1515 to give statute miles, then by 1.609344 for 'K'
        /// (kilometres) or 0.8684 for 'N'; any other unit returns miles.
        /// </summary>
        private double Distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            double theta = lon1 - lon2;
            double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
            dist = Math.Acos(dist);
            dist = rad2deg(dist);
            dist = dist * 60 * 1.1515;
            if (unit == 'K')
            {
                dist = dist * 1.609344;
            }
            else if (unit == 'N')
            {
                dist = dist * 0.8684;
            }
            return (dist);
        }

        //:::  This function converts decimal degrees to radians        :::*/
        private double deg2rad(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        //:::  This function converts radians to decimal degrees        :::*/
        private double rad2deg(double rad)
        {
            return (rad / Math.PI * 180.0);
        }
    }

    /// <summary>
    /// One fix: time in milliseconds on the tick clock, speed in km/h, and latitude and longitude
    /// in degrees.
    /// </summary>
    public class Position
    {
        public int time = 0;
        public double kmh = 0;
        public double lat = 0;
        public double lng = 0;
    }
}
