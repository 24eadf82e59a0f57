/*
 * Colours a map button blue when its area is the current crossway and red otherwise, and sends its
 * area, factory and scene values to the map's CheckPlace.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaScript : MonoBehaviour
{
    public int map_area, factory_area, scene_count;

    private void OnEnable()
    {
        // The text colour is reset to white on every enable, in case other code changed it.
        GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
        if(map_area == SceneScript.crossway)
        {
            GetComponent<Image>().color = new Color32(35, 70, 150, 200);
        }
        else
        {
            GetComponent<Image>().color = new Color32(255, 60, 50, 220);
        }
    }

    public void FastMove()
    {
        Manager.direction_map.GetComponentInChildren<MapScripts>().CheckPlace(map_area, factory_area, scene_count);
    }
}
