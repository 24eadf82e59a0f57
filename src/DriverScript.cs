/*
 * Lets the player pick the driver stored under the "Animal" key, 0 for male and 1 for female,
 * which ControlScript reads to keep one model. The female choice is saved only when
 * "correspondence" equals "vacation"; otherwise the panel hides itself and opens addition_panel.
 * Awake shows the saved choice, then deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriverScript : MonoBehaviour {
	
	public Sprite female, male, set_ok, set_no;
	public Image button, set_female, set_male;
	public GameObject full_icon, addition_panel;

	void Awake() {
		if (PlayerPrefs.GetInt("Animal") == 0) {
			button.sprite = male;
			set_male.sprite = set_ok;
			set_female.sprite = set_no;
		} else {
			button.sprite = female;
			set_male.sprite = set_no;
			set_female.sprite = set_ok;
		}
		// The panel starts hidden, and OnEnable runs on each later opening.
		gameObject.SetActive(false);
	}

	void OnEnable() {	// vacation -> free love
		if (PlayerPrefs.GetString("correspondence") == "vacation") {
			full_icon.SetActive(false);
		}	
	}

	public void Push(int unit) {
		// select male
		if (unit == 0) {
			PlayerPrefs.SetInt("Animal", 0);
			button.sprite = male;
			set_male.sprite = set_ok;
			set_female.sprite = set_no;
		// select female
		} else {
			if (PlayerPrefs.GetString("correspondence") == "vacation") {
				PlayerPrefs.SetInt("Animal", 1);
				button.sprite = female;
				set_male.sprite = set_no;
				set_female.sprite = set_ok;
			} else {	
				gameObject.SetActive(false);
				addition_panel.SetActive(true);
			}
		}
	}
}
