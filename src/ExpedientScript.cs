/*
 * Sets up a store or a factory from the static factory_area. Below zero it acts as a store,
 * putting stop_player on layer 11 and turning its own collider into a trigger; otherwise it hides
 * the conveyer and stacks the stock. Every cargo that enters the trigger is destroyed, and a
 * cargo_import match adds one unit to Manager.cargo and three times its price to cash.
 */
using UnityEngine;

public class ExpedientScript : MonoBehaviour {

	public static int factory_area;
	public GameObject stop_player, conveyer;
	public int[] cargo_import, cargo_import_save;
	public GameObject[] cargo_prefab;
	public Vector3[] cargo_size;

	void Awake() {
		int[] export_cargo = new int[cargo_prefab.Length];
		for (int i = 0; i < cargo_prefab.Length; i++) {
			export_cargo[i] = cargo_prefab[i].GetComponent<CargoScript>().cargo_index;
		}
		PlatformScript.cargo_export = export_cargo;

		if (factory_area < 0) { // STORE
			if (stop_player != null) {
				stop_player.layer = 11;
			}
			GetComponent<Collider2D>().isTrigger = true;
		} else {	// FACTORY
			if (conveyer != null) {
				conveyer.SetActive(false);
			}
			Arrange();
		}
	}

	void Arrange() {
		int unit = Manager.cargo[cargo_prefab[factory_area].GetComponent<CargoScript>().cargo_index];
		// Columns fill upward while the top stays below 6, then move right until the right edge
		// reaches -19; e.g. size (2,1,1) starts at (-39, 0.2) and fits 6 per column and 10
		// columns, so at most 60.
		Vector3 position = new Vector3(cargo_size[factory_area].x / 2 - 40f, cargo_size[factory_area].y * cargo_size[factory_area].z - 0.8f, 0f);
		while (position.x + cargo_size[factory_area].x / 2 < -19f && unit > 0) {
			while (position.y + cargo_size[factory_area].y / 2 < 6f && unit > 0) {
				unit--;
				Transform dummy = Instantiate(cargo_prefab[factory_area], position, Quaternion.identity).transform;
				dummy.parent = transform;
				position.y+= cargo_size[factory_area].y;
			}
			position.x+= cargo_size[factory_area].x;
			position.y = cargo_size[factory_area].y * cargo_size[factory_area].z - 0.8f;
		}
	}

	void OnTriggerEnter2D(Collider2D collider) {
		CargoScript cargo = collider.GetComponent<CargoScript>();
		if (cargo != null) { // 목적지에 도착한 화물
			for (int i = 0; i < cargo_import.Length; i++) {		// 종류
				if (cargo.cargo_index == cargo_import[i]) {
					Manager.cargo[cargo_import_save[i]]++;		// 물량
					Manager.cash += cargo.cargo_price * 3;		// 가격
					Manager.isCashUpdate();
					Manager.manager.GetComponent<AudioSource>().Play();
					break;
				}
			}
			// Cargo with no match is destroyed without payment.
			Destroy(collider.gameObject);
		}
	}
}
