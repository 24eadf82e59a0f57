using UnityEngine;

public class BackgroundScript : MonoBehaviour
{
    public delegate void change_material(Material _soft);
    public static event change_material ChangeMaterial;
    public Material soft;
    public Transform[] background;
    public float[] speed;
    private float position_player;
    private Vector3 position_background;
    private Transform player;

    private void Awake()
    {
        Manager.direction_scene = gameObject;
        if (ChangeMaterial != null)
        {
            ChangeMaterial(soft);
        }
    }

    private void Start()
    {
        player = Camera.main.transform;
    }

    private void LateUpdate()
    {
        position_player = player.position.x;
        for (int i = 0; i < background.Length; i++)
        {
            // Each layer's x is the camera x times its speed factor; 0 keeps it still in the
            // world, 1 still on screen, and values nearer 1 look farther away.
            position_background.x = position_player * speed[i];
            background[i].position = position_background;
        }
    }
}
