// Stand-in for the AdColony ad plug-in: there is no ad network here. No ad is ever available,
// and nothing in this stand-in raises OnAdAvailabilityChange.
using System;

public static class AdColony {
    public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
    public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
    private static string[] zones = new string[0];

    public static void Configure(string appVersion, string appId, params string[] zoneIds) { zones = zoneIds; }
    public static bool IsVideoAvailable(string zoneId) { return false; }
    public static void ShowVideoAd(string zoneId) {
        Console.WriteLine("AdColony stand-in: video ad for zone " + zoneId + (Array.IndexOf(zones, zoneId) < 0 ? " (not configured)" : ""));
    }
}
