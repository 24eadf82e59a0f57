/*
 * In scenes above 19, an unloaded cargo (platform_count 0) that touches Soft or Solid ground moves
 * with all its children to layer 12 and is removed 5 seconds later.
 */
using UnityEngine;

public class CargoScript : MonoBehaviour
{
    public int cargo_index, cargo_price, platform_count;
    public bool check;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (platform_count == 0 && Manager.scene_number > 19)
        {
            if (collision.gameObject.tag == "Soft" || collision.gameObject.tag == "Solid")
            {
                Transform[] body = GetComponentsInChildren<Transform>();
                foreach (Transform part in body)
                {
                    part.gameObject.layer = 12;
                }
                Destroy(gameObject, 5);
            }
        }
    }
}
