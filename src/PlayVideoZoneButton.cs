using UnityEngine;
using UnityEngine.UI;

public class ADCVideoZone
{
	public ADCVideoZoneType zoneType;
	public string zoneId = string.Empty;
	
	public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		zoneId = newZoneId;
		zoneType = newVideoZoneType;	
	}
}

public class PlayVideoZoneButton : MonoBehaviour 
{
    public Image uiButton;
    public string appVersion = "1.0";
    public string appId = string.Empty;
    public string zoneString = string.Empty;
 
    /// <summary>
    /// The last instance to run Start wins, and the static PlayVideoAd forwards only to that
    /// instance.
    /// </summary>
    private static PlayVideoZoneButton handler = null;

    // Use this for initialization
    void Start () 
    {
        handler = this;
 
        // Initialize AdColony using the app ID and zone IDs
        AdColony.Configure( appVersion, appId, new string[] { zoneString } );
 
        // Subscribe to the AdColony availability change handler.
        AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
    }

    public void OnAdAvailabilityChange ( bool availability, string zoneId )
    {
        //Availability has changed for a specific zone ID
 
        if ( availability && zoneId == zoneString )
        {
            // The video ad is ready to be played
			uiButton.enabled = false;
        }	
        else
        {
            // The video ad is not ready to be played
			uiButton.enabled = true;
        }
    }
 
    // Play an ad when the button is pressed
    public static void PlayVideoAd ()
    {
        // If no button has run Start yet, a press is ignored.
        if (handler != null) {
            handler.PerformButtonPressLogic();
        }
	}
    public void PerformButtonPressLogic()
    {
        // Availability is checked per zone, so zoneString must match a zone passed to Configure in
        // Start.
        if (AdColony.IsVideoAvailable(zoneString))
        {
            Debug.Log(gameObject.name+" triggered playing a video ad.");
            AdColony.ShowVideoAd(zoneString);
        }
        else 
        {
            Debug.Log(gameObject.name+ " tried to trigger playing an ad, but the video is not available yet.");
            uiButton.enabled = true;
        }
    }
}
