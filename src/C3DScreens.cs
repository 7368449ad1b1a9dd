/*
 * Keeps a 3D background in step with the menu by swapping the main texture on one mesh renderer.
 * GameManager.SetPage raises OnGUIPageChange with the new and previous page. OnGUIPageChange maps
 * the new page to one of the seven assigned textures and passes it to SwitchplShitTexture.
 */
using UnityEngine;

public class C3DScreens : MonoBehaviour {
    public Texture playBG;
    public Texture mainMenuBG;
    public Texture aboutBG;
    public Texture hightScoreBG;
    public Texture resultBG;
    public Texture enterNameBG;
    public Texture rulesBG;

    void Awake() {
        CEvent.Registry(this, "OnGUIPageChange");
    }

    public MeshRenderer plShitRenderer;
    void OnGUIPageChange(GameManager.GUIPage newPage, GameManager.GUIPage oldPage) {

        Debug.Log(newPage + "");

        // GUIPage.none has no case, so switching to it leaves the last texture showing.
        switch (newPage) {
            case GameManager.GUIPage.about:
                SwitchplShitTexture(aboutBG);
                break;
            case GameManager.GUIPage.hightscore:
                SwitchplShitTexture(hightScoreBG);
                break;
            case GameManager.GUIPage.play:
                SwitchplShitTexture(playBG);
                break;
            case GameManager.GUIPage.mainMenu:
                SwitchplShitTexture(mainMenuBG);
                break;
            case GameManager.GUIPage.enterName:
                SwitchplShitTexture(enterNameBG);
                break;
            case GameManager.GUIPage.result:
                SwitchplShitTexture(resultBG);
                break;
            case GameManager.GUIPage.rules:
                SwitchplShitTexture(rulesBG);
                break;
        }
    }

    void SwitchplShitTexture(Texture texture) {
        // With no renderer assigned, page changes are ignored.
        if (plShitRenderer != null) {
            // Reading .material gives this renderer its own material instance, so other objects
            // that share the material keep their texture.
            plShitRenderer.material.SetTexture("_MainTex", texture);
        }
    }
}
