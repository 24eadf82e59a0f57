/*
 * Keeps its object with a chance of one in three, since Random.Range(0,3) returns 0, 1 or 2. The
 * object then drifts left and slightly up until it is removed after 45 seconds.
 */
using UnityEngine;
public class OtherScript : MonoBehaviour
{
	float rest;
	Transform part;
	void Start()
	{
		if (Random.Range(0,3)!=1)
		{
			Destroy(gameObject);
		}
		Destroy(gameObject,45);
		part = transform;
	}
	void Update()
	{
		part.Translate(-1f * Time.deltaTime, 0.2f * Time.deltaTime, 0);
	}
}
