/*
 * Loops a row of evenly spaced parts around the camera: after a one-second delay, every 0.2
 * seconds the rearmost part jumps ahead by the full row length when the camera moves far right, or
 * the frontmost jumps behind when it moves far left, with the indices wrapping.
 */
using UnityEngine;
using System.Collections;

public class CycleScript : MonoBehaviour {
	
	public Transform[] part;

	private float distance, position_player;
	private int rear, front;
	private Transform player;

	void Start() {
		rear = 0;
		front = part.Length - 1;
		// Half the row length, taken from the spacing of the first two parts; e.g. 4 parts 10
		// apart give 20, and each jump is 40.
		distance = part.Length * Mathf.Abs(part[0].position.x - part[1].position.x) / 2f;
		player = Camera.main.transform;
	}

	void OnEnable() {
		StartCoroutine(SlowUpdate());
	}

	IEnumerator SlowUpdate() {
		yield return new WaitForSeconds(1f);

		while (true) {
			position_player = player.position.x;

			// player 이 오른쪽 or 왼쪽으로 멀어짐
			if (position_player - distance > part[rear].position.x) {
				part[rear].Translate(2 * distance, 0 , 0);
				front = rear;
				rear++; if (rear == part.Length) { rear = 0; }
				
			} else if (position_player + distance < part[front].position.x) {
				part[front].Translate(-2 * distance, 0 , 0);
				rear = front;
				front--; if (front < 0) { front = part.Length - 1; }
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
}
