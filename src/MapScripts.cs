/*
 * Runs the map view: dragging pans the map, tapping places starts trips, and a marker shows where
 * the truck is. work turns dragging off, and the static flag makes MapButton ignore releases; both
 * are set while a panel is open and on first run. CheckPlace and GaragePanel either enter the
 * chosen location directly, or store it in the dummy fields and open move_panel. Move later pays
 * and loads the stored destination.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MapScripts : MonoBehaviour
{
	public static bool flag;
	public Transform label;
	/// <summary>
	/// Marker positions, indexed by crossway and by road number.
	/// </summary>
	public Vector2[] label_area;
	public Vector2[] label_road;
	public GameObject[] area;
	public GameObject addition_panel;
	public GameObject first_panel;
	public GameObject move_panel;
	public GameObject garage_panel;
	public GameObject toggle_button;
	public bool work;
	public Image sound_icon;
	public Image fond_sound;
	public Sprite sound_off;
	public Sprite sound_on;
	public Sprite fond_sound_on;
	public Sprite fond_sound_off;
	bool save_flag;
	Vector3 start_touch;
	Vector3 move_touch;
	Vector3 last_position;
	Vector3 flag_touch;

	int dummy_label;
	int dummy_area;
	int dummy_scene;

	/// <summary>
	/// The current crossway; a negative value means the truck is on a road, and road_label places
	/// the marker instead.
	/// </summary>
	int crossway_label;
	int road_label;

	void Awake()
	{
		crossway_label = 0;
		if (Manager.sound == 1)
		{
			sound_icon.sprite = sound_off;
		}
		if (Manager.fond_sound == 1)
		{
			fond_sound.sprite = fond_sound_off;
		}
	}

	void OnEnable()
	{
		if (Manager.first == 0)
		{
			ClosePanel();
			GameObject[] unit = GameObject.FindGameObjectsWithTag("Respawn");
			foreach (GameObject panel in unit)
			{
				panel.SetActive(false);
			}
			road_label = ArrowScript.road_label;
			crossway_label = SceneScript.crossway;
			if (crossway_label >= 0)
			{
				area[crossway_label].SetActive(true);
				label.localPosition = label_area[crossway_label];
				// The map is shifted by the negated marker position, clamped to the pan limits, to
				// bring the marker into view: a marker at (8, -2) puts the map at (-5.74, 2).
				transform.localPosition = new Vector3(-Mathf.Clamp(label_area[crossway_label].x, -5.74f, 5.74f), -Mathf.Clamp(label_area[crossway_label].y, -4.34f, 4.34f), 0);
			}
			else
			{
				label.localPosition = label_road[road_label];
				transform.localPosition = new Vector3(-Mathf.Clamp(label_road[road_label].x, -5.74f, 5.74f), -Mathf.Clamp(label_road[road_label].y, -4.34f, 4.34f), 0);
			}
			flag = false;
			flag_touch = Input.mousePosition;
			start_touch = Input.mousePosition;
			last_position = transform.position;
			work = false;
		}
		else
		{
			// First run: shows the tutorial panel with dragging and taps blocked, and clears
			// Manager.first so the panel appears only once.
			first_panel.SetActive(true);
			work = true;
			flag = true;
			Manager.first = 0;
		}
	}
	void OnDisable()
	{
		work = true;
	}
	public void Pause()
	{
		// Flips both locks; when both end up false the map is live again and open panels are
		// closed.
		flag = !flag;
		work = !work;
		if (!work && !flag)
		{
			ClosePanel();
		}
	}
	void Update()
	{
		if (!work)
		{
			if (Input.GetMouseButtonDown(0))
			{
				flag = false;
				flag_touch = Input.mousePosition;
				start_touch = Input.mousePosition;
				last_position = transform.position;
			}
			if (Input.GetMouseButton(0))
			{
				// Pointer movement since the last frame, at 80 pixels per unit, so a 40 px drag
				// moves 0.5 units. Each axis moves only while the updated position stays within
				// ±5.74 horizontally and ±4.34 vertically.
				move_touch = (Input.mousePosition - start_touch) / 80;
				last_position += move_touch;
				if (Mathf.Abs(last_position.x) < 5.74f)
				{
					transform.Translate(move_touch.x, 0, 0);
				}
				if (Mathf.Abs(last_position.y) < 4.34f)
				{
					transform.Translate(0, move_touch.y, 0);
				}
				last_position = transform.position;
				start_touch = Input.mousePosition;
				// Once the pointer is more than 30 px from where the press began, the touch counts
				// as a drag, so MapButton will not open its panel on release.
				if (Vector3.Distance(start_touch, flag_touch) > 30)
				{
					flag = true;
				}
			}
		}
	}
	public void CheckPlace(int map_label, int area, int scene)
	{
		dummy_label = map_label;
		dummy_area = area;
		dummy_scene = scene;
		// Already at this crossway: enters the location with no travel.
		if (crossway_label == map_label)
		{
			ExpedientScript.factory_area = area; // выбор области на производстве
			Manager.NewScene(scene);
		}
		else
		{
			ClosePanel();
			// GaragePanel passes true here instead of false.
			move_panel.GetComponent<FastPanel>().flag = false;
			move_panel.SetActive(true);
		}
	}
	public void GaragePanel()
	{
		dummy_label = 0;
		dummy_area = 0;
		// The garage is crossway 0 and location -2, which NewScene loads as build index 2.
		dummy_scene = -2;
		if (crossway_label == 0)
		{
			Manager.NewScene(-2);
		}
		else
		{
			ClosePanel();
			move_panel.GetComponent<FastPanel>().flag = true;
			move_panel.SetActive(true);
		}
	}
	public void Move(bool fast)
	{
		if (!fast)
		{
			// Normal travel costs 1800 per tractor step, so tractor 2 costs 1800 * 3 = 5400.
			// Without enough cash the trip still happens and cash drops to 0.
			if (Manager.cash >= 1800 * (Manager.transport_number + 1))
			{
				Manager.cash -= 1800 * (Manager.transport_number + 1);
				SceneScript.crossway = dummy_label;
				ExpedientScript.factory_area = dummy_area; // выбор области на производстве
				Manager.NewScene(dummy_scene);
			}
			else
			{
				Manager.cash = 0;
				SceneScript.crossway = dummy_label;
				ExpedientScript.factory_area = dummy_area; // выбор области на производстве
				Manager.NewScene(dummy_scene);
			}
		}
		else
		{
			// Fast travel spends 4 units of Manager.fast; with fewer, addition_panel opens and no
			// trip starts.
			if (Manager.fast >= 4)
			{
				Manager.fast -= 4;
				SceneScript.crossway = dummy_label;
				ExpedientScript.factory_area = dummy_area; // выбор области на производстве
				Manager.NewScene(dummy_scene);
			}
			else
			{
				ClosePanel();
				addition_panel.SetActive(true);
			}
		}
	}
	// панели,кнопки и т. д.
	public void ActivePanel(GameObject panel_active)
	{
		// Blocks dragging and button taps while the panel is open.
		flag = true;
		work = true;
		ClosePanel();
		panel_active.SetActive(true);
	}
	void ClosePanel()
	{
		GameObject[] unit = GameObject.FindGameObjectsWithTag("Finish");
		foreach (GameObject panel in unit)
		{
			panel.SetActive(false);
		}
	}
	public void Toggle()
	{
		Manager.Toggle();
	}
	public void Sound()
	{
		// Muting sets the listener volume to 0 and leaves the music object as it is; unmuting
		// turns the music back on only when it is enabled.
		if (Manager.sound == 0)
		{
			Manager.sound = 1;
			AudioListener.volume = 0;
			sound_icon.sprite = sound_off;
		}
		else
		{
			sound_icon.sprite = sound_on;
			Manager.sound = 0;
			AudioListener.volume = 1;
			if (Manager.fond_sound == 0)
			{
				Manager.manager.fond_sound.SetActive(true);
			}
		}
	}
	public void FondSound()
	{
		if (Manager.fond_sound == 0)
		{
			Manager.fond_sound = 1;
			Manager.manager.fond_sound.SetActive(false);
			fond_sound.sprite = fond_sound_off;
		}
		else
		{
			fond_sound.sprite = fond_sound_on;
			Manager.fond_sound = 0;
			Manager.manager.fond_sound.SetActive(true);
		}
	}
	public void Valuation()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.TORBEZO.BestTrucker");
	}
	public void Close()
	{
		Application.Quit();
	}
}
