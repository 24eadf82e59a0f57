/*
 * Moves the object down at 0.5 units per second and, every 15 seconds, passes it to the assigned
 * AircraftScript's Replace.
 */
using UnityEngine;

public class SkydiverScript : MonoBehaviour  
{
	public AircraftScript replace;
	private Transform part;
	private float rest = 15f;

	void Start()
    {
		part = transform;
	}

	void Update()
    {
		part.Translate(0f, -0.5f * Time.deltaTime, 0f);
		if(rest > 0f) {
			rest -= Time.deltaTime;
		}
		else {
			rest = 15f;
			replace.Replace(gameObject);
		}
	}
}
