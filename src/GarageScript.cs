/*
 * Runs the garage screen, where the player pages through tractors and trailers, buys them and
 * starts a trip. Ownership is kept in two int arrays, one flag per vehicle. Awake loads them from
 * PlayerPrefs, and Save writes them back after every purchase. NextTransport and NextTrailer
 * change which model and panel are shown; trailer_bool blocks tractor paging while the trailer
 * view is open. Trailer opens that view and Back closes it. LoadScene passes the chosen indices to
 * Manager's static fields and then loads scene 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GarageScript : MonoBehaviour
{
	public FeatureScript feature;
	public Text show_price_transport;
	public Text show_price_trailer;
	public GameObject no_money;
	public GameObject buy_transport;
	public GameObject buy_transport_button;
	public GameObject full_icon;
	public GameObject buy_trailer;
	public GameObject set_trailer;
	public GameObject panel_trailer;
	public GameObject panel_transport;
	public GameObject no_trailer;
	public GameObject first_panel;
	public GameObject final_close;
	public GameObject[] panel;
	public GameObject[] transport;
	public GameObject[] trailer;
	/// <summary>
	/// Index of the tractor on screen; it indexes panel, transport, price_transport and
	/// save_transport.
	/// </summary>
	int transport_unit;
	/// <summary>
	/// First trailer index of the group that Trailer opened; the trailer on screen is trailer_unit
	/// + trailer_now.
	/// </summary>
	int trailer_unit;
	// звук
	public Image sound_icon;
	public Image fond_sound;
	public Sprite sound_off;
	public Sprite sound_on;
	public Sprite fond_sound_on;
	public Sprite fond_sound_off;
	// данные по продаже
	public int[] price_transport; // цена тягачей
	public int[] price_trailer; // цена прицепов
	int fuel; // заполненность грузовика
	/// <summary>
	/// Offset from trailer_unit, kept in -1..1 by NextTrailer; -1 means no trailer is chosen.
	/// </summary>
	int trailer_now;
	// сохранение
	int[] save_transport;
	int[] save_trailer;
	// остальное
	bool trailer_bool;

	void Awake()
	{
		trailer_now = 0;

		if (PlayerPrefs.HasKey("Button"))
		{
			string[] save = PlayerPrefs.GetString("Button").Split(',');
			// Shorter saves are padded with zeros to 20 slots, so "1,0,1" gives 20 entries that
			// begin 1, 0, 1, and the rest stay locked.
			if (save.Length < 20)
			{
				save_transport = new int[20];
			}
			else
			{
				save_transport = new int[save.Length];
			}
			for (int i = 0; i < save.Length; i++)
			{
				save_transport[i] = int.Parse(save[i]);
			}
			// The Space key is read only when Button exists; Save always writes both keys
			// together.
			string[] save_space = PlayerPrefs.GetString("Space").Split(',');
			if (save_space.Length < 20)
			{
				save_trailer = new int[20];
			}
			else
			{
				save_trailer = new int[save_space.Length];
			}
			for (int i = 0; i < save_space.Length; i++)
			{
				save_trailer[i] = int.Parse(save_space[i]);
			}
		}
		else
		{
			// First launch: shows first_panel, owns only tractor 0 and trailer 0, and saves at
			// once so later launches take the load branch.
			first_panel.SetActive(true);
			save_transport = new int[20];
			for (int i = 0; i < save_transport.Length; i++)
			{
				save_transport[i] = 0;
			}
			save_transport[0] = 1;
			save_trailer = new int[20];
			for (int i = 0; i < save_trailer.Length; i++)
			{
				save_trailer[i] = 0;
			}
			save_trailer[0] = 1;
			Save();
		}
		// A value of 1 means off; the icons are set to match the state Manager kept from earlier
		// scenes.
		if (Manager.sound == 1)
		{
			sound_icon.sprite = sound_off;
		}
		if (Manager.fond_sound == 1)
		{
			fond_sound.sprite = fond_sound_off;
		}
		// Opens on the tractor that LoadScene last stored in Manager.
		transport_unit = Manager.transport_number;
		panel[transport_unit].SetActive(true);
		transport[transport_unit].SetActive(true);
	}

	public void NextTransport(int _unit)
	{
		if (!trailer_bool)
		{
			// закрытие панели
			if (_unit != 0)
			{
				// Skipped for a step of 0, which only refreshes the current tractor and leaves
				// open panels alone.
				ClosePanel();
			}
			// закрытие и открытие необходимой информации
			transport_unit = Mathf.Clamp(transport_unit += _unit, 0, panel.Length - 1);
			for (int i = 0; i < panel.Length; i++)
			{
				panel[i].SetActive(false);
				transport[i].SetActive(false);
			}
			panel[transport_unit].SetActive(true);
			transport[transport_unit].SetActive(true);
			// отображение цены для покупки
			if (save_transport[transport_unit] == 0)
			{
				// A locked tractor hides its info panel and shows its price in thousands; integer
				// division truncates, so 25500 shows as 25K.
				panel[transport_unit].SetActive(false);
				// цена автомобиля
				show_price_transport.text = (price_transport[transport_unit] / 1000) + "K";
				buy_transport.SetActive(true);
				// Tractors 2, 4, 6 and 8 can be bought only when Manager.love is set; otherwise
				// full_icon replaces the buy button.
				if (transport_unit == 2 || transport_unit == 4 || transport_unit == 6 || transport_unit == 8)
				{
					if (!Manager.love)
					{
						final_close.SetActive(false);
						buy_transport_button.SetActive(false);
						full_icon.SetActive(true);
					}
					else
					{
						buy_transport_button.SetActive(true);
						final_close.SetActive(false);
						full_icon.SetActive(false);
					}
				}
				else if (transport_unit == 9)
				{
					// Tractor 9 can be bought only once tractors 0 to 8 are all owned; while any
					// of them is locked, final_close shows instead.
					bool exit = false;
					for (int i = 0; i < 9; i++)
					{
						if (save_transport[i] == 0)
						{
							exit = true; // есть недоступный
							break;
						}
					}
					if (exit)
					{
						buy_transport_button.SetActive(false);
						full_icon.SetActive(false);
						final_close.SetActive(true);
					}
					else
					{
						buy_transport_button.SetActive(true);
						full_icon.SetActive(false);
						final_close.SetActive(false);
					}
				}
				else
				{
					buy_transport_button.SetActive(true);
					full_icon.SetActive(false);
					final_close.SetActive(false);
				}
			}
			else
			{
				buy_transport.SetActive(false);
			}
		}
	}
	public void BuyTransport()
	{
		// A purchase needs cash of three times the price and costs that much. Integer division
		// decides: with a price of 1000, cash 3000 gives 1000 and buys, while cash 2999 gives 999
		// and fails.
		if (Manager.cash / 3 >= price_transport[transport_unit])
		{
			Manager.cash -= price_transport[transport_unit] * 3;
			Manager.isCashUpdate();
			// The tractor is marked owned and saved at once, so the purchase survives a quit.
			save_transport[transport_unit] = 1;
			buy_transport.SetActive(false);
			panel[transport_unit].SetActive(true);
			GetComponent<AudioSource>().Play();
			Save();
		}
		else
		{
			// денег не достаточно
			no_money.SetActive(true);
		}
	}

	public void Trailer(int _trailer_unit)
	{
		// Set first so tractor paging stays blocked; trailer_now is reset so the first trailer of
		// the group is selected.
		trailer_bool = true;
		trailer_now = 0;
		// Reads the FeatureScript on the current tractor's panel; group 2 opens only when its
		// save_unit[5] is 2.
		feature = panel[transport_unit].GetComponent<FeatureScript>();
		if (_trailer_unit == 2)
		{
			if (feature.save_unit[5] == 2)
			{
				trailer_unit = _trailer_unit;
				panel_transport.SetActive(false);
				for (int i = 0; i < panel.Length; i++)
				{
					transport[i].SetActive(false);
				}
				panel_trailer.SetActive(true);
				trailer[_trailer_unit].SetActive(true);

				if (save_trailer[trailer_unit] == 1)
				{
					buy_trailer.SetActive(false);
					set_trailer.SetActive(true);
				}
				else
				{
					set_trailer.SetActive(false);
					show_price_trailer.text = (price_trailer[trailer_unit] / 1000) + "K";
					buy_trailer.SetActive(true);
				}
			}
			else
			{
				// Otherwise the trip starts at once with no trailer, because trailer_now -1 makes
				// LoadScene pass -1.
				trailer_now = -1;
				LoadScene();
			}
		}
		else
		{
			trailer_unit = _trailer_unit;
			panel_transport.SetActive(false);
			for (int i = 0; i < panel.Length; i++)
			{
				transport[i].SetActive(false);
			}
			panel_trailer.SetActive(true);
			trailer[_trailer_unit].SetActive(true);

			if (save_trailer[trailer_unit] == 1)
			{
				buy_trailer.SetActive(false);
				set_trailer.SetActive(true);
			}
			else
			{
				set_trailer.SetActive(false);
				// This branch shows the full price, not the thousands form used for group 2 and in
				// NextTrailer.
				show_price_trailer.text = price_trailer[trailer_unit].ToString();
				buy_trailer.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Leaves the trailer view, allows tractor paging again and shows the current tractor.
	/// </summary>
	public void Back()
	{
		trailer_bool = false;
		no_trailer.SetActive(false);
		panel_trailer.SetActive(false);
		for (int i = 0; i < trailer.Length; i++)
		{
			trailer[i].SetActive(false);
		}
		panel_transport.SetActive(true);
		transport[transport_unit].SetActive(true);
	}
	public void NextTrailer(int _unit)
	{
		// закрытие панели
		ClosePanel();
		// закрытие и открытие необходимой информации
		trailer_now = Mathf.Clamp(trailer_now += _unit, -1, 1);
		// trailer_now was clamped to -1..1, so from trailer_unit 2 the choices are no trailer,
		// index 2 and index 3. trailer_unit + 1 must exist in trailer, price_trailer and
		// save_trailer.
		for (int i = 0; i < trailer.Length; i++)
		{
			trailer[i].SetActive(false);
		}
		if (trailer_now > -1)
		{
			no_trailer.SetActive(false);
			trailer[trailer_unit + trailer_now].SetActive(true);
			if (save_trailer[trailer_unit + trailer_now] == 1)
			{
				buy_trailer.SetActive(false);
				set_trailer.SetActive(true);
			}
			else
			{
				set_trailer.SetActive(false);
				show_price_trailer.text = (price_trailer[trailer_unit + trailer_now] / 1000) + "K";
				buy_trailer.SetActive(true);
			}
		}
		else
		{
			// The no-trailer choice shows set_trailer so the trip can start without one.
			buy_trailer.SetActive(false);
			set_trailer.SetActive(true);
			no_trailer.SetActive(true);
		}
	}
	public void BuyTrailer()
	{
		// Applies the same three-times-the-price rule as BuyTransport to the trailer at
		// trailer_unit + trailer_now.
		if (Manager.cash / 3 >= price_trailer[(trailer_unit + trailer_now)])
		{
			Manager.cash -= price_trailer[(trailer_unit + trailer_now)] * 3;
			Manager.isCashUpdate();
			save_trailer[(trailer_unit + trailer_now)] = 1;
			buy_trailer.SetActive(false);
			set_trailer.SetActive(true);
			GetComponent<AudioSource>().Play();
			Save();
		}
		else
		{
			// денег не достаточно
			no_money.SetActive(true);
		}
	}
	/// <summary>
	/// Stores each ownership array as a comma-separated string, the format Awake parses, and
	/// flushes PlayerPrefs to disk.
	/// </summary>
	public void Save()
	{
		string[] save_local = new string[save_transport.Length];
		for (int i = 0; i < save_transport.Length; i++)
		{
			save_local[i] = save_transport[i].ToString();
		}
		PlayerPrefs.SetString("Button", string.Join(",", save_local));

		string[] save_local_space = new string[save_trailer.Length];
		for (int i = 0; i < save_trailer.Length; i++)
		{
			save_local_space[i] = save_trailer[i].ToString();
		}
		PlayerPrefs.SetString("Space", string.Join(",", save_local_space));
		PlayerPrefs.Save();
	}
	public void LoadScene()
	{
		Manager.transport_number = transport_unit;
		// A negative offset becomes -1, meaning no trailer; otherwise the full trailer index is
		// passed on.
		Manager.trailer_number = trailer_now < 0 ? -1 : trailer_unit + trailer_now;
		SceneManager.LoadScene(3);
	}
	public void LoadSceneNoTrailer()
	{
		Manager.transport_number = transport_unit;
		Manager.trailer_number = -1;
		SceneManager.LoadScene(3);
	}
	// панели,кнопки и т. д.
	public void ActivePanel(GameObject panel_active)
	{
		// закрытие панели
		ClosePanel();
		// закрытие и открытие необходимой информации
		panel_active.SetActive(true);
	}
	/// <summary>
	/// Hides each active object tagged Finish. FindGameObjectsWithTag does not find inactive
	/// objects, so a panel is closed only if it is active and tagged.
	/// </summary>
	void ClosePanel()
	{
		GameObject[] unit = GameObject.FindGameObjectsWithTag("Finish");
		foreach (GameObject panel in unit)
		{
			panel.SetActive(false);
		}
	}
	public void Finish()
	{
		SceneManager.LoadScene("Final");
	}
	/// <summary>
	/// Manager.sound 1 mutes everything through AudioListener.volume and hides the music object.
	/// Unmuting brings the music back only if it was not turned off on its own through FondSound.
	/// </summary>
	public void Sound()
	{
		if (Manager.sound == 0)
		{
			Manager.sound = 1;
			AudioListener.volume = 0;
			Manager.manager.fond_sound.SetActive(false);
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
	/// <summary>
	/// Turns only the background music object on or off; Manager.fond_sound 1 means off.
	/// </summary>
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
	/// <summary>
	/// Opens the game's store page.
	/// </summary>
	public void Valuation()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.TORBEZO.BestTrucker");
	}
	public void Close()
	{
		Application.Quit();
	}
}
