/*
 * Labels a factory panel with localized strings from LanguageBase in Awake, then, while enabled,
 * listens to Manager.CargoUpdate to show the electricity warning and each cargo count.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryScript : MonoBehaviour {

	public Image electricity;
	public Text factory_name, export, import, unload;
	public int factory_index;

	public Text[] cargo_name, cargo_unit, load;
	/// <summary>
	/// These run parallel to cargo_name and cargo_unit and must be at least as long.
	/// </summary>
	public int[] name_index, unit_index;

	private int unit;

	void Awake() {
		factory_name.text = LanguageBase.language.factory[factory_index];
		if (export != null) {
			export.text = LanguageBase.language.txt[15];
		}
		if (import != null) {
			import.text = LanguageBase.language.txt[14];
		}
		for (int i = 0; i < cargo_name.Length; i++) {
			cargo_name[i].text = LanguageBase.language.cargo[name_index[i]];
		}
		if (load != null) {
			for (int i = 0; i < load.Length; i++) {
				load[i].text = LanguageBase.language.txt[16];
			}
		}
		if (unload != null) {
			unload.text = LanguageBase.language.txt[17];
		}
	}

	void OnEnable() {
		// The handler is subscribed on enable and removed on disable, so hidden panels skip
		// updates; the direct call refreshes at once.
		Manager.CargoUpdate += CargoUpdate;
		CargoUpdate();
	}

	void CargoUpdate() {
		// electricity
		if (electricity != null) {
			if (Manager.electricity) {
				// The warning icon shows only while Manager.electricity is false.
				electricity.enabled = false;
			} else {
				electricity.enabled = true;
			}
		}

		// cargo
		for (int i = 0; i < cargo_unit.Length; i++) {
			unit = Manager.cargo[unit_index[i]];
			// Zero stock is drawn in orange-red and any other count in dark grey.
			if (unit == 0) {
				cargo_unit[i].color = new Color32(255, 100, 50, 255);
			} else {
				cargo_unit[i].color = new Color32(50, 50, 50, 255);
			}
			cargo_unit[i].text = unit.ToString();
		}
	}

	void OnDisable() {
		Manager.CargoUpdate -= CargoUpdate;
	}
}
