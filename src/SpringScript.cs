/*
 * Records the local position once on Awake and restores it, with identity rotation, each time the
 * object is enabled.
 */
using UnityEngine;

public class SpringScript : MonoBehaviour  
{
    private Vector3 start_position;

    void Awake()
    {
        start_position = transform.localPosition;
    }

    void OnEnable() 
    {
        transform.localPosition = start_position;
        transform.rotation = Quaternion.identity;
    }
}
