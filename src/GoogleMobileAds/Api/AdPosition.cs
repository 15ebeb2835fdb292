/*
 * Screen edges where an ad can be placed: top or bottom.
 */
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
	{
        Top,
		Bottom
	};
}
