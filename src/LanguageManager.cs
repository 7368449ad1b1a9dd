/*
 * Switches UI sprites and texts between ru and en and remembers the choice by whether the "ru" key
 * exists in PlayerPrefs. At start the ru content and toggles are applied only when the key exists;
 * otherwise the scene's content stays as authored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LanguageManager : MonoBehaviour
{
	[Serializable]
	public class LangItem
	{
		public Image img;
		public Sprite ru;
		public Sprite en;
	}
	[Serializable]
	public class LangWordItem
	{
		public Text txt;
		public string ru;
		public string en;
	}
	public Toggle tRu;
	public Toggle tEn;
	public LangItem[] langItems;
	public LangWordItem[] langWordItems;

	void Start () {
		if (PlayerPrefs.HasKey("ru")) {
			SetupRu();
			tRu.isOn = true;
			tEn.isOn = false;
		}
	}
	
	public void SetupEn () {
		SetupLang(false);
	}
	public void SetupRu () {
		SetupLang(true);
	}
	/// <summary>
	/// Entries without a target component are skipped, and each changed element is resized to its
	/// native size. Choosing en deletes the key rather than storing a value.
	/// </summary>
	private void SetupLang (bool ru) {
		for (int i=0;i<langItems.Length;i++) {
			if (langItems[i] == null || langItems[i].img == null) continue;
			if (ru) {
				langItems[i].img.sprite = langItems[i].ru;
			} else {
				langItems[i].img.sprite = langItems[i].en;
			}
			langItems[i].img.SetNativeSize();
		}
		
		for (int i=0;i<langWordItems.Length;i++) {
			if (langWordItems[i] == null || langWordItems[i].txt == null) continue;
			if (ru) {
				langWordItems[i].txt.text = langWordItems[i].ru;
			} else {
				langWordItems[i].txt.text = langWordItems[i].en;
			}
			langWordItems[i].txt.SetNativeSize();
		}
		if (ru) {
			PlayerPrefs.SetInt("ru",1);
		} else {
			PlayerPrefs.DeleteKey("ru");
		}
	}
}
