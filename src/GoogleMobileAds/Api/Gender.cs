/*
 * Gender values for ad requests; Unknown is the zero default.
 */
namespace GoogleMobileAds.Api {
    public enum Gender {
        Unknown,
        Male,
        Female
    }
}
