/*
 * Shows a clickable arrow that pulses in size. On release it loads its scene, unless the map has
 * set MapScripts.flag.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    public static int road_label;
    public int side, scene;
    private float cycle_time, unit;
    private Vector2 size;

    private void OnEnable()
    {
        size = new Vector3(1, 1, 1);
        transform.localScale = size;
        unit = 0.3f;
        // The first half-cycle is 0.6 s and later ones are 1 s at 0.3 per second. The scale grows
        // from 1 to 1.18, then swings between 1.18 and 0.88.
        cycle_time = 0.6f;
    }

    private void Update()
    {
        cycle_time -= Time.deltaTime;
        if (cycle_time < 0)
        {
            unit *= -1;
            cycle_time = 1;
        }
        size.x += Time.deltaTime * unit;
        size.y += Time.deltaTime * unit;
        transform.localScale = size;
    }

    private void OnMouseDown()
    {
        GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f, 0.7f);
    }

    private void OnMouseUp()
    {
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.7f);
        if (!MapScripts.flag)
        {
            SceneScript.crossway = -1;
            RoadScript.side = side;
            // Road scenes are numbered from 20, so for example scene 23 gives label 3.
            road_label = scene - 20;
            Manager.NewScene(scene);
        }
    }
}
