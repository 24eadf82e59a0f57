/*
 * Spawns the current factory's cargo prefab at this object's position, once every 0.6 seconds,
 * while Manager still holds stock of that cargo and a collider tagged "platform_tag" is inside its
 * trigger. Awake also publishes the cargo_index of every prefab to PlatformScript.cargo_export.
 */
using UnityEngine;

public class ConveyerScript : MonoBehaviour {

	public GameObject[] cargo_prefab;

	private int factory_area, cargo_save;
	private float rest;
	/// <summary>
	/// Counts the overlapping platforms; the enter and exit handlers keep it balanced.
	/// </summary>
	private int unit;

	void Awake() {
		int[] export_cargo = new int[cargo_prefab.Length];
		for (int i = 0; i < cargo_prefab.Length; i++) {
			export_cargo[i] = cargo_prefab[i].GetComponent<CargoScript>().cargo_index;
		}
		PlatformScript.cargo_export = export_cargo;

		factory_area = ExpedientScript.factory_area;
		// factory_area is read from ExpedientScript's static field and must be a valid prefab
		// index.
		cargo_save = cargo_prefab[factory_area].GetComponent<CargoScript>().cargo_index;
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.gameObject.tag == "platform_tag") {
			unit++;
		}
	}

	void OnTriggerExit2D(Collider2D collider) {
		if (collider.gameObject.tag == "platform_tag") {
			unit--;
		}
	}

	void Update() {
		if (rest > 0) {
			rest -= Time.deltaTime;
		} else if (Manager.cargo[cargo_save] > 0 && unit > 0) {
			rest = 0.6f;
			Transform dummy = Instantiate(cargo_prefab[factory_area]).transform;
			dummy.parent = transform.parent;
			dummy.position = transform.position;
			dummy.gameObject.SetActive(true);
		}
	}
}
