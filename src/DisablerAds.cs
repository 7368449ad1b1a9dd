/*
 * ShowAds shows the canvas and schedules DisAds to hide it three seconds later.
 */
using UnityEngine;

public class DisablerAds : MonoBehaviour {

    public Canvas can;
    private void DisAds()
    {
       can.enabled = false;

    }

    public void ShowAds()
    {
        can.enabled = true;
        Invoke("DisAds", 3);
    }

}
