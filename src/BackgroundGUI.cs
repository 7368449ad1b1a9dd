/*
 * Draws imag1 stretched over the full screen each time OnRenderObject fires, in the editor as well
 * as in play, and logs each draw; the ShowGUIBG event sets the component's enabled flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BackgroundGUI : MonoBehaviour {
    public Texture2D background;
    public Texture2D imag1;
    // Use this for initialization
	void Awake () {
        CEvent.Registry(this, "ShowGUIBG");
	}

    private void OnRenderObject()
    {
        if (imag1 != null)
        {
            Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), imag1);
            Debug.Log("fdesf");
        }
    }

    private void ShowGUIBG(bool show) {
        enabled = show;
    }
}
