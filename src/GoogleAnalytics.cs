using UnityEngine;

/// <summary>
/// Holds the Google Analytics tracker that the scenes log to.
/// </summary>
public class GoogleAnalytics : MonoSingleton<GoogleAnalytics>
{
    public GoogleAnalyticsV3 googleAnalytics;

    void Awake()
    {
        if (googleAnalytics == null)
        {
            googleAnalytics = gameObject.AddComponent<GoogleAnalyticsV3>();
        }
    }
}
