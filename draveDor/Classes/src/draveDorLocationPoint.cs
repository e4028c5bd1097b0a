/*
 * Pairs a latitude axis with a longitude axis; the numeric and string constructors tag them false
 * and true, while the axis-object constructor keeps the caller's objects as given.
 */
namespace draveDor.Classes
{
	public class draveDorLocationPoint
	{
		public draveDorLocationAxis Latitude { get; private set; }
		public draveDorLocationAxis Longitude { get; private set; }

		public draveDorLocationPoint(draveDorLocationAxis p_oLatitude, draveDorLocationAxis p_oLongitude)
		{
			this.Latitude = p_oLatitude;
			this.Longitude = p_oLongitude;
		}

		public draveDorLocationPoint(double p_dLatitude, double p_dLongitude)
		{
			this.Latitude = new draveDorLocationAxis(p_dLatitude, false);
			this.Longitude = new draveDorLocationAxis(p_dLongitude, true);
		}

		public draveDorLocationPoint(string p_slatitude, string p_sLongitude)
		{
			this.Latitude = new draveDorLocationAxis(p_slatitude, false);
			this.Longitude = new draveDorLocationAxis(p_sLongitude, true);
		}
	}
}
