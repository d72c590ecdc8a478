// Stand-in for Unity Ads' UnityEngine.Advertisements.ShowResult (the ads package is absent here): the result of showing an ad.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		/// <summary>
		/// Only Finished exists here; Unity's ShowResult also has Failed and Skipped.
		/// </summary>
		Finished = 2
	}
}
