/*
 * When an object carrying ControlScript enters this trigger, stores this area's map_area in the
 * static crossway and ends the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneScript : MonoBehaviour 
{
    public int map_area;
    public static int crossway;

    void OnTriggerEnter2D(Collider2D collider)
    {
        ControlScript control = collider.GetComponent<ControlScript>();
        if (control != null)
        {
            crossway = map_area;
            Manager.EndScene();
        }
    }
}
