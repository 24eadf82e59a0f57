/*
 * Tracks cargo on a platform. Cargo that enters becomes a child of the platform, and cargo that
 * leaves goes back to the scene object. platform_count on each cargo counts overlapping contacts,
 * so only the first entry and the last exit take effect. In scenes with a build index below 24,
 * loading an exported cargo lowers its Manager.cargo count and unloading it raises the count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlatformScript : MonoBehaviour
{
	public static int[] cargo_export;
	int scene_number;
	void Awake()
	{
		scene_number = SceneManager.GetActiveScene().buildIndex;
		SceneManager.sceneLoaded += SceneLoaded;
	}

	void SceneLoaded(Scene scene, LoadSceneMode mode)
	{
		scene_number = scene.buildIndex;
		// After each scene load, cargo held by a FixedJoint2D is released and moved to layer 9.
		CargoScript[] cargo = GetComponentsInChildren<CargoScript>();
		foreach (CargoScript cargo_script in cargo)
        {
			if (cargo_script.GetComponent<FixedJoint2D>() != null)
            {
				cargo_script.GetComponent<FixedJoint2D>().enabled = false;
				cargo_script.gameObject.layer = 9;
			}
		}
	}
	void OnTriggerEnter2D(Collider2D collider_enter)
	{
		CargoScript cargo = collider_enter.GetComponent<CargoScript>();
		if (cargo != null)
		{
			// check skips one enter after an exit that happened while the map was shown, which
			// keeps platform_count balanced.
			if (!cargo.check)
			{
				cargo.transform.parent = transform;
				cargo.platform_count++;
				if (cargo.platform_count == 1 && scene_number < 24)
				{
					for (int i = 0; i < cargo_export.Length; i++)
					{
						if (cargo.cargo_index == cargo_export[i])
						{
							Manager.cargo[cargo.cargo_index]--;
							break;
						}
					}
				}
			}
			else
			{
				cargo.check = false;
			}
		}
	}

	void OnTriggerExit2D(Collider2D collider_exit)
	{
		CargoScript cargo = collider_exit.GetComponent<CargoScript>();
		if (cargo != null)
		{
			// While Manager.toggle is true the exit is not counted, and check is set so the
			// matching re-entry is skipped too.
			if (!Manager.toggle)
			{
				cargo.platform_count--;
				if (cargo.platform_count == 0)
				{
					cargo.transform.parent = Manager.direction_scene.transform;
					if (scene_number < 24)
					{
						for (int i = 0; i < cargo_export.Length; i++)
						{
							if (cargo.cargo_index == cargo_export[i])
							{
								Manager.cargo[cargo.cargo_index]++;
								break;
							}
						}
					}
				}
			}
			else
			{
				cargo.check = true;
			}
		}
	}

	void OnDestroy()
	{
		// The handler sits on a static event, so it must be removed when the platform is
		// destroyed.
		SceneManager.sceneLoaded -= SceneLoaded;
	}
}
