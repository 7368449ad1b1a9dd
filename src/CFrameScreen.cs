/*
 * Shows full-screen splash textures with IMGUI, then hands control to the game. ActivateGame
 * raises OnEndScreens, which GameManager answers by opening the main menu. It then raises
 * SetupBeginCam and disables this component, so OnGUI and Update stop running. Start sets alpha to
 * 1, clears the fade flag and calls ActivateGame at once. A left click in Update also calls it.
 */
using System.Collections;
using UnityEngine;

public class CFrameScreen : MonoBehaviour {
    public enum FrameScreenPage {
        firstScreen = 1,
        logoCompany = 2,
        logoGame = 3
    }

    /// <summary>
    /// Fixed order of splash pages, which IncrasePage steps through by indexPage.
    /// </summary>
    FrameScreenPage[] screenQueue = new FrameScreenPage[] {FrameScreenPage.firstScreen,   FrameScreenPage.logoCompany,     FrameScreenPage.logoGame };
    public Texture txtFirstScreen;
    public Texture txtLogoCompany;
    public Texture txtLogoGame;

    public float timeDelay;
    int indexPage;
    float alpha;
    bool enableTransp;
    bool sound;

    // Use this for initialization
    void Start () {
        alpha = 1;
        enableTransp = false;
        ActivateGame();

    }

	IEnumerator IncrasePage () {
        yield return new WaitForSeconds(timeDelay);
        // Each step waits timeDelay seconds; after the third page the end events fire and the
        // component disables itself.
        indexPage++;
        if(indexPage < screenQueue.Length) {
            StartCoroutine(IncrasePage());
        }else {
            CEvent.Event("OnEndScreens");
            CEvent.Event("SetupBeginCam");
            enabled = false;
            StopCoroutine("IncrasePage");
        }

    }

    IEnumerator EndOfScreens () {
        yield return new WaitForSeconds(timeDelay);
        enableTransp = true;
        while (alpha > 0) {
            yield return null;
        }
        ActivateGame();
    }

    void ActivateGame () {
        CEvent.Event("OnEndScreens");
        CEvent.Event("SetupBeginCam");
        enabled = false;
    }

    /// <summary>
    /// The game logo is drawn first and the company logo over it, both at full screen, so when both
    /// are assigned the company logo is the one visible.
    /// </summary>
    void OnGUI () {
        LogoGamePage();
        // GUI.color is saved before the company page and restored after it, so a tint set there
        // cannot carry into later IMGUI drawing.
        Color prevColor = GUI.color;
        LogoCompanyPage();
        GUI.color = prevColor;
    }

    void Update () {
        if (enableTransp) {
            // alpha falls by one unit per second of frame time, so it goes from 1 to 0 in about
            // one second.
            alpha -= Time.deltaTime;
        }
        // A left click skips the rest of the splash and goes straight to the game.
        if (Input.GetMouseButtonDown(0)) {
            StopCoroutine("EndOfScreens");
            ActivateGame();
        }
    }

    void FirstScreenPage () {
        if (txtFirstScreen != null) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txtFirstScreen);
        }

        // The toggle's rect starts 160 px from the right edge and 30 px from the bottom; its value
        // is kept only in the local sound field.
        sound = GUI.Toggle(new Rect(Screen.width - 160, Screen.height - 30, Screen.width, Screen.height), sound, "Sound ");
        
    }

    void LogoCompanyPage () {

        if (txtLogoCompany != null) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txtLogoCompany);
        }

    }

    void LogoGamePage () {

        if (txtLogoGame != null) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), txtLogoGame);
        }

    }


}
