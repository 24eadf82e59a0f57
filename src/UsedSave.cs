/*
 * Save holds the persisted fields in serializable form. Loaded overwrites sv with the JSON stored
 * under the PlayerPrefs key Place and returns whether the result is non-null.
 */
using UnityEngine;

[System.Serializable]
public class Save
{
	public int[] cargo;
	public int[] progress;
	public int score;
	public int cash;
	public int repeat;
	public int sound_toggle;
	public int add_unit;
	public int sound;
    public int transport_count;
}

public class UsedSave : MonoBehaviour  
{
	public Save sv = new Save();

    public bool Loaded()
    {
        sv = JsonUtility.FromJson<Save>(PlayerPrefs.GetString("Place"));
        if (sv != null)
        {
            return true;
        }
		return false;
    }
}
