/*
 * Static state shared by every scene: money, sound settings, chosen vehicles, cargo counts, and
 * links to the transport, map and scene objects. Scripts change a value and then raise CashUpdate
 * or CargoUpdate so listeners refresh. NewScene, EndScene and Toggle switch between the driving
 * view and the map; toggle is true while the map is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public static class Manager
{
	public static bool toggle; // поставлено или на паузе игра | постановка == прорисовка м - ва (сложнее)
	public static bool electricity; // цел
	public static bool love; // цел
	public static int sound; // цел
	public static int cash; // цел
	public static int fast; // для быстрого перемещения
	public static int trailer_number; // цел
	public static int transport_number; // цел
	public static int first; // первый запуск == обучение
	public static int scene_number;
	public static int add_count; // цел
	public static int addition_info;
	public static int fond_sound;
	public static int add_no;
	public static int[] cargo;

	public static GameObject direction_transport;
	public static GameObject direction_map;
	public static GameObject direction_scene;
	public static GameScript manager;

	public delegate void change();
	public static event change CashUpdate;
	public static event change CargoUpdate;
	/// <summary>
	/// The raise helpers check for null because invoking an event with no subscribers would throw.
	/// </summary>
	public static void isCashUpdate()
	{
		if (CashUpdate != null)
		{
			CashUpdate();
		}
	}
	public static void isCargoUpdate()
	{
		if (CargoUpdate != null)
		{
			CargoUpdate();
		}
	}

	public delegate void scene_change(int scene_loaded);
	public static event scene_change SceneUpdate;
	public static void NewScene(int load_scene)
	{
		toggle = false;
		scene_number = load_scene;
		// Location numbers are offset by 4 from build indices: location 0 loads index 4, and the
		// garage's -2 loads index 2. SceneManager.LoadScene finishes on a later frame, so the
		// lines below run before the new scene's objects exist.
		SceneManager.LoadScene(load_scene + 4);
		direction_transport.SetActive(true);
		direction_map.SetActive(false);
		if (SceneUpdate != null)
		{
			SceneUpdate(scene_number);
		}
		direction_map.GetComponentInChildren<MapScripts>().toggle_button.SetActive(true);
	} // загрузка локации, назначение объекта, отображение действующего героя
	public static void EndScene()
	{
		toggle = true;
		direction_map.SetActive(true);
		direction_scene.SetActive(false);
		direction_transport.SetActive(false);
		direction_map.GetComponentInChildren<MapScripts>().toggle_button.SetActive(false);
		manager.ShowAdd();
	} // конец этапа | выдача груза | перход на карту | - кнопка
	public static void Toggle()
	{
		if (!toggle)
		{
			toggle = true;
			direction_map.SetActive(true);
			direction_scene.SetActive(false);
			direction_transport.SetActive(false);
			manager.ShowAdd();
		}
		else
		{
			toggle = false;
			direction_scene.SetActive(true);
			direction_transport.SetActive(true);
			direction_map.SetActive(false);
		}
	} // пауза
}
