/*
 * An episode list that converts implicitly into a new List<IMediaName> holding the same items,
 * sorted by Name.
 */
using System.Collections.Generic;
namespace TouchRC.MetadataCaching
{
	public class EpisodeCollection : List<EpisodeSummary>
	{
		public static implicit operator List<IMediaName>(EpisodeCollection episodeList)
		{
			List<IMediaName> retVal = new List<IMediaName>();
			foreach (EpisodeSummary episodeSummary in episodeList)
			{
				retVal.Add(episodeSummary);
			}
			retVal.Sort((a,b)=>a.Name.CompareTo(b.Name));
			return retVal;
		}
	}
}
