/*
 * Switches this object's camera on or off on the EnableScreensCamera event; with no camera
 * attached, it disables itself and never registers.
 */
using UnityEngine;

public class CamsScreenTrigger : MonoBehaviour {
    private Camera thisCamera;
    void Awake() 
    {
        thisCamera = camera;
        if (thisCamera == null)
        {
            enabled = false;
            return;
        }

        CEvent.Registry(this, "EnableScreensCamera");
    }
    private void EnableScreensCamera( bool _enable ) 
    {
        thisCamera.enabled = _enable;
    }
}
