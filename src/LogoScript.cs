/*
 * Drives the opening screens. The developer logo stays for three seconds, then the game logo and
 * the language choice appear. Picking a language creates that language's object and keeps it
 * across scenes. On a normal launch the garage loads at once; when Manager.first is set, a
 * greeting panel appears first and Next loads the garage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LogoScript : MonoBehaviour
{
	public GameObject logo_developer;
	public GameObject logo_game;
	public GameObject full_icon;
	public GameObject language_panel;
	public GameObject hello;
	public GameObject[] language;
	void Start()
	{
		if (Manager.love)
		{
			full_icon.SetActive(true);
		}
		StartCoroutine(Rest());
	}
	IEnumerator Rest()
	{
		yield return new WaitForSeconds(3);
		logo_developer.SetActive(false);
		logo_game.SetActive(true);
		language_panel.SetActive(true);
	}
	public void Language(int language_unit)
	{
		DontDestroyOnLoad(Instantiate(language[language_unit]));
		if (Manager.first == 0)
		{
			SceneManager.LoadScene("Garage");
		}
		else
		{
			logo_game.SetActive(false);
			language_panel.SetActive(false);
			hello.SetActive(true);
		}
	}
	public void Next()
	{
		SceneManager.LoadScene("Garage");
	}
	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=TORBEZO");
	}
}
