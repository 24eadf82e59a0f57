/*
 * Sets the canvas scale against a 1024×600 reference. Screens wider than that ratio fit the
 * height, and others fit the width. For 1920×1080, 1.78 > 1.707 gives 1080/600 = 1.8.
 */
using UnityEngine;

public class CanvasScript : MonoBehaviour
{
    private void Start()
    {
        if ((float)Screen.width / Screen.height > 1.707f)
        {
            GetComponent<Canvas>().scaleFactor = (float)Screen.height / 600;
        }
        else
        {
            GetComponent<Canvas>().scaleFactor = (float)Screen.width / 1024;
        }
    }
}
