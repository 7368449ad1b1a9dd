/*
 * Draws a text label in an adjustable GUIStyle and, when one is assigned, an example image beneath
 * it.
 */
using UnityEngine;


public class TestFont : MonoBehaviour {
    public string text;
    public Texture exampleImage;
    public GUIStyle style;
    void OnGUI () {
        GUILayout.Label(text, style);
        if (exampleImage != null) {
            GUILayout.Label(exampleImage);
        }
    }
}
