/*
 * Flies a plane to the right and drops a skydiver from a reusable pool every 1.5 seconds. Start
 * fills the stack with ten inactive instances and hands each one a reference back to this script.
 * Each skydiver calls Replace to return itself to the stack. unit counts the skydivers that are
 * out, and total counts every instance ever created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AircraftScript : MonoBehaviour
{
    public GameObject pool;
    private Transform player;
    private GameObject part;
    private int unit, total;
    private Stack<GameObject> package = new Stack<GameObject>();
    private Transform move;

    private void OnEnable()
    {
        // On the first enable, OnEnable runs before Start and player is still null. Start
        // therefore calls OnEnable itself once the pool and camera are ready.
        if (player != null)
        {
            StartCoroutine(SlowUpdate());
        }
    }

    private void Start()
    {
        move = transform;
        for (int i = 0; i < 10; i++)
        {
            part = Instantiate(pool);
            part.GetComponent<SkydiverScript>().replace = this;
            part.transform.parent = transform.parent;
            package.Push(part);
            part.SetActive(false);
        }
        total = 10;
        player = Camera.main.transform;
        OnEnable();
    }

    private void Update()
    {
        move.Translate(4 * Time.deltaTime, 0, 0);
    }

    private IEnumerator SlowUpdate()
    {
        while (true)
        {
            unit++;
            // The pool grows only when every instance is already out. With 10 created and none
            // returned, the 11th drop makes unit 11, so an 11th instance is built, pushed and
            // popped at once.
            if (unit > total)
            {
                total = unit;
                part = Instantiate(pool);
                part.GetComponent<SkydiverScript>().replace = this;
                part.transform.parent = transform.parent;
                package.Push(part);
                part.SetActive(false);
            }
            part = package.Pop();
            part.transform.position = transform.position;
            part.SetActive(true);
            // Once the plane is 25 units ahead of the camera, it jumps back 50 units so that it
            // keeps passing over the player.
            if (player.position.x + 25 < transform.position.x)
            {
                transform.Translate(-50, 0, 0);
            }
            yield return new WaitForSeconds(1.5f);
        }
    }

    public void Replace(GameObject _part)
    {
        // Decrementing unit lets the next drop reuse this instance rather than creating a new one.
        unit--;
        package.Push(_part);
        _part.SetActive(false);
    }
}
