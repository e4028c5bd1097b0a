namespace draveDor.Classes
{
	/// <summary>
	/// Location modes compared with draveDorMap.LocationMode. GeographicCenter is mode 0, whose corners are
	/// TopLeft and BottomRight.
	/// </summary>
	public static class EnumLocationMode
	{
		public const int GeographicCenter = draveDorMap.LOCATION_MODE_TOP_LEFT_BOTTOM_RIGHT;
	}
}
