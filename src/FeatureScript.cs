/*
 * Tracks six garage items, each stored in save_unit as 0 (not bought), 1 (owned, not applied) or 2
 * (owned and applied). OnEnable loads the codes from a comma-separated PlayerPrefs string under
 * the key in save and shows them. Info selects an item, Buy and Set change its code, and each
 * change goes through Save. Item 5 swaps frame_1 and frame_2, and item 1 swaps muffler_1 and
 * muffler_2.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureScript : MonoBehaviour {
	public Image info_image;
	public Text info_txt;
	public GameObject info_panel, no_money;
	public GameObject frame_1, frame_2, muffler_1, muffler_2;
	public string save;
	public Image[] set;
	public Sprite set_ok, set_no;
	public GameObject[] element, buy;
	public Sprite[] image;
	public int[] price;
	/// <summary>
	/// Item chosen by the last Info call; Buy acts on it, so Info must run first.
	/// </summary>
	int unit;
	public int[] save_unit;
    string[] save_string;

    void OnEnable() {
		if (PlayerPrefs.HasKey(save)) {
            save_string = PlayerPrefs.GetString(save).Split(',');
            save_unit = new int[save_string.Length];
            for (int i = 0; i < save_string.Length; i++)
            {
                save_unit[i] = int.Parse(save_string[i]);
            }
        }
		else {
			// With no saved value yet, start with six zeros and write them at once so the key
			// exists next time.
			save_unit = new int[6];
            for (int i = 0; i < save_unit.Length; i++)
            {
                save_unit[i] = 0;
            }
            frame_2.SetActive(false);
			Save();
		}
		for (int i = 0; i < element.Length; i++) {
			if (save_unit[i] == 1) {
				set[i].sprite = set_no;
				buy[i].SetActive(false);
			}
			else if (save_unit[i] == 2) {
				set[i].sprite = set_ok;
				buy[i].SetActive(false);
			}
            else {
				set[i].gameObject.SetActive(false);
			}
        }
		// Code 2 on item 5 means the second frame is applied, so only that frame stays visible;
		// item 1 does the same for the mufflers.
		if (save_unit[5] < 2) {
			frame_2.SetActive(false);
		}
		else {
			if (frame_1 != null)
				frame_1.SetActive(false);
		}
		if (save_unit[1] < 2) {
			muffler_2.SetActive(false);
		}
		else {
			muffler_1.SetActive(false);
		}
	}

	public void Info(int _unit) {
		GameObject[] finish = GameObject.FindGameObjectsWithTag("Finish");
		foreach (GameObject panel in finish)
            panel.SetActive(false);
        unit = _unit;
		info_image.sprite = image[unit];
		// Item descriptions start at index 5 of the language table, so item 0 reads txt[5].
		info_txt.text = LanguageBase.language.txt[unit + 5];
		info_panel.SetActive(true);
	}

	public void Buy() {
		// Price is tripled on payment and compared by integer division: cash 10 and price 3 give
		// 10/3 = 3, so 9 is taken, leaving 1.
		if (Manager.cash/3 >= price[unit]) {
			Manager.cash -= price[unit]*3;
			Manager.isCashUpdate();
			save_unit[unit] = 2;
            if (unit == 5)
            {
                frame_2.SetActive(true);
                if (frame_1 != null)
                    frame_1.SetActive(false);
            }
            if (unit == 1)
            {
                muffler_2.SetActive(true);
                muffler_1.SetActive(false);
            }
            set[unit].gameObject.SetActive(true);
            set[unit].sprite = set_ok;
            buy[unit].SetActive(false);
			info_panel.SetActive(false);
            GetComponent<AudioSource>().Play();
            Save();
		}
		else
			no_money.SetActive(true);
	}

	public void Set(int _unit) {
		// Flips an owned item between applied (2) and not applied (1), swaps the matching frame or
		// muffler objects, then saves.
		if (save_unit[_unit] == 1)
		{
			set[_unit].sprite = set_ok;
			save_unit[_unit] = 2;
			if (_unit == 5)
			{
				frame_2.SetActive(true);
				if (frame_1 != null)
					frame_1.SetActive(false);
			}
            if (_unit == 1)
            {
                muffler_2.SetActive(true);
                muffler_1.SetActive(false);
            }
			Save();
        }
		else {
			set[_unit].sprite = set_no;
			save_unit[_unit] = 1;
            if (_unit == 5)
            {
				if (frame_1 != null)
					frame_1.SetActive(true);
                frame_2.SetActive(false);
            }
            if (_unit == 1)
            {
                muffler_1.SetActive(true);
                muffler_2.SetActive(false);
            }
            Save();
		}

	}

	public void Save() {
        // Writes only the first six codes, joined with commas, for example "2,0,1,0,0,0".
        save_string = new string[6];
        for (int i = 0; i < save_string.Length; i++)
        {
            save_string[i] = save_unit[i].ToString();
        }
		PlayerPrefs.SetString(save, string.Join(",", save_string));
		PlayerPrefs.Save();
	}
}
