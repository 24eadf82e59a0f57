/*
 * At start, sets this object's Text to entry num of the current language's txt table.
 */
using UnityEngine;
using UnityEngine.UI;
public class LanguageScript : MonoBehaviour
{
	public int num;
	void Start()
	{
		GetComponent<Text>().text = LanguageBase.language.txt[num];
	}
}
