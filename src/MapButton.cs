/*
 * Makes a map sprite act as a button that opens its panel on release, unless MapScripts.flag marks
 * the touch as a drag or the map as blocked. When attention is set, the button listens to
 * CargoUpdate. It shows the warning while any listed cargo count is zero, or while this place
 * needs electricity and Manager.electricity is false.
 */
using UnityEngine;
public class MapButton : MonoBehaviour
{
	public bool electricity;
	public GameObject part;
	public GameObject attention;
	public int[] save_cargo;
	bool flag;
	void OnEnable()
	{
		if (attention != null)
		{
			Manager.CargoUpdate += CargoUpdate;
			CargoUpdate();
		}
	}
	void OnMouseDown()
	{
		GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f);
	}
	void OnMouseUp()
	{
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
		if (!MapScripts.flag)
		{
			Manager.direction_map.GetComponentInChildren<MapScripts>().ActivePanel(part);
		}
	}
	void CargoUpdate()
	{
		for (int i = 0; i < save_cargo.Length; i++)
		{
			if (Manager.cargo[save_cargo[i]] == 0)
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			attention.SetActive(true);
		}
		else if (electricity && !Manager.electricity)
		{
			attention.SetActive(true);
		}
		else
		{
			attention.SetActive(false);
		}
		// Reset so the next update starts from false.
		flag = false;
	}
	void OnDisable()
	{
		Manager.CargoUpdate -= CargoUpdate;
	}
}
