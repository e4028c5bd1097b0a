/*
 * Holds one coordinate in decimal degrees, plus a flag marking it as latitude or longitude,
 * together with a string view intended for degrees-minutes-seconds text. Reading
 * DegreesMinutesSecondsValue calls the static DegreesToDegreesMinutesSeconds overload that takes
 * the axis flag only when axisTypeDefined is set; writing it converts the string back into
 * DegreesValue. draveDorMapImageGrid compares DegreesValue directly against the map corners, so
 * that numeric value is what the map code depends on.
 */
using draveDor.Utils;

namespace draveDor.Classes
{
	public class draveDorLocationAxis
	{
		/// <summary>
		/// AxisType false means latitude and true means longitude; draveDorLocationPoint tags its axes
		/// this way.
		/// </summary>
		public const bool AXIS_TYPE_LATITUDE = false;
		public const bool AXIS_TYPE_LONGITUDE = true;

		double degreesValue;
		public double DegreesValue
		{
			get
			{
				return degreesValue;
			}
			set
			{
				degreesValue = value;
			}
		}

		bool axisType;
		public bool AxisType
		{
			get
			{
				return axisType;
			}
			set
			{
				axisType = value;
			}
		}

		/// <summary>
		/// Records whether a constructor was given an axis type; the AxisType setter leaves it
		/// unchanged, so a later AxisType assignment does not switch reads to the typed overload.
		/// </summary>
		bool axisTypeDefined;

		public string DegreesMinutesSecondsValue
		{
			get
			{
				if (axisTypeDefined)
				{
					return draveDorLocationAxis.DegreesToDegreesMinutesSeconds(degreesValue, axisType);
				}
				else
				{
					return draveDorLocationAxis.DegreesToDegreesMinutesSeconds(degreesValue);
				}
			}
			set 
			{
				degreesValue = draveDorLocationAxis.DegreesMinutesSecondsToDegrees(value);
			}
		}


		// Construtores
		public draveDorLocationAxis()
		{
			axisTypeDefined = false;
		}

		public draveDorLocationAxis(double p_dValue)
		{
			degreesValue = p_dValue;
			axisTypeDefined = false;
		}

		public draveDorLocationAxis(double p_dValue, bool p_bAxisType)
		{
			degreesValue = p_dValue;
			axisType = p_bAxisType;
			axisTypeDefined = true;
		}

		public draveDorLocationAxis(string p_sValue)
		{
			degreesValue = draveDorLocationAxis.DegreesMinutesSecondsToDegrees(p_sValue);
			axisTypeDefined = true;

		}

		public draveDorLocationAxis(string p_sValue, bool p_bAxisType)
		{
			degreesValue = draveDorLocationAxis.DegreesMinutesSecondsToDegrees(p_sValue);
			axisType = p_bAxisType;
			axisTypeDefined = true;
		}

		public static string DegreesToDegreesMinutesSeconds(double degrees, bool p_bAxisType)
		{
			return "coming soon";
		}
		public static string DegreesToDegreesMinutesSeconds(double degrees)
		{
			return "coming soon";
		}

		public static double DegreesMinutesSecondsToDegrees(int p_iDegrees, int p_iMinutes, double p_dSeconds)
		{
			return 0;
		}

		public static double DegreesMinutesSecondsToDegrees(string p_sDegreesMinutesSecondsValue)
		{

			return 0;
		}

	}
}
