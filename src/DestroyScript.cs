/*
 * Destroys any GameObject that enters its 2D trigger, with no filter by tag or component.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider) {
		Destroy(collider.gameObject);
	}
}
