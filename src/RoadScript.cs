/*
 * Scales each road's width on Awake by the static side value.
 */
using UnityEngine;

public class RoadScript : MonoBehaviour 
{
    public static int side;

    void Awake()
    {
        transform.localScale = new Vector3(side, 1f, 1f);
    }
}
