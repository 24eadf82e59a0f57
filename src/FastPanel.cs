/*
 * Each time it opens, it shows the price as -600 times (transport_number + 1), e.g. -1200 for 1,
 * and shows the OK button instead of full_icon when Manager.love or flag is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastPanel : MonoBehaviour {

	public Text price;
	public GameObject full_icon, ok_button;
	public bool flag;
	
	void OnEnable() {
		price.text = (-600*(Manager.transport_number+1)).ToString();
		if (Manager.love || flag) {
			ok_button.SetActive(true);
			full_icon.SetActive(false);
		} else {
			full_icon.SetActive(true);
			ok_button.SetActive(false);
		}
	}
}
