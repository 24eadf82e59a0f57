/*
 * Keeps this map object and a transport prefab chosen by Manager.transport_number across scene
 * loads, records both in Manager, then removes itself.
 */
using UnityEngine;

public class SpawnTransport : MonoBehaviour  
{
	public GameObject[] transport;

	void Start()
    {
		DontDestroyOnLoad(gameObject);
		Manager.direction_map = gameObject;
		GameObject spawn = Instantiate(transport[Manager.transport_number]);
		DontDestroyOnLoad(spawn);
		Manager.direction_transport = spawn;
		Destroy(this);
	}
}
