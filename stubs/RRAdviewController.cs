// Stand-in for the ad SDK's full-screen ad controller: ads are not part of this project, so no ad
// is ever shown.
using UnityEngine;

public static class RRAdviewController {
	public static void RequestForFullScreenAd()
	{
		Debug.Log("RRAdviewController: no ad shown");
	}
}
