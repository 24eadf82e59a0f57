/*
 * Holds the text tables for one language and puts the most recently awakened instance in a static
 * field.
 */
using UnityEngine;

public class LanguageBase: MonoBehaviour
{
	public static LanguageBase language;
	public string[] factory;
	public string[] cargo;
	[TextArea]
	public string[] txt;
	void Awake()
	{
		language = this;
	}
}
