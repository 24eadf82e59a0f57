/*
 * Moves its object at a constant speed of direction units per second in local space, and destroys
 * it after destroy seconds when that value is positive.
 */
using UnityEngine;
public class MoveScript : MonoBehaviour
{
	public Vector3 direction;
	public float destroy;
	Transform part;
	void Start()
	{
		if (destroy > 0)
		{
			Destroy(gameObject, destroy);
		}
		part = transform;
	}
	void Update()
	{
		part.Translate(direction.x * Time.deltaTime, direction.y * Time.deltaTime, 0);
	}
}
