/*
 * Tilts a trailer platform on its hinge motor to unload, then lowers it back. Unload frees the
 * fixed joint and sets motor speed and sound. A coroutine then polls every 0.1 seconds until the
 * platform's rotation passes a limit. It stops the motor, and after lowering it locks the fixed
 * joint again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailerScript : MonoBehaviour  
{
	public float rotation_platform;
	public Transform platform;
	private FixedJoint2D fix;
	private HingeJoint2D hinge;
	private bool flag = false;
	private AudioSource sound;

	void Awake()
    {
		hinge = platform.GetComponent<HingeJoint2D>();
		fix = platform.GetComponent<FixedJoint2D>();
		sound = GetComponent<AudioSource>();
	}

	void OnEnable() 
    {
		// With flag false this runs the lowering check, so an enabled trailer settles and locks
		// its platform.
		StartCoroutine(SlowUpdate());
	}

	public void Unload(bool _flag)
    { 
		if(_flag == true) {
			flag = true;
			fix.enabled = false;
			JointMotor2D motor = hinge.motor;
			motor.motorSpeed = -16f;
			hinge.motor = motor;
			sound.Play();
			StartCoroutine(SlowUpdate());
		}
		else {
			flag = false;
			fix.enabled = false;
			JointMotor2D motor = hinge.motor;
			motor.motorSpeed = 24f;
			hinge.motor = motor;
			sound.Stop();
			StartCoroutine(SlowUpdate());
		}
	}

	IEnumerator SlowUpdate()
    {
		while(flag == true) {
			// localRotation.z is a quaternion component, not degrees, so rotation_platform must be
			// given on that scale.
			if(platform.localRotation.z > rotation_platform) {
				sound.Stop();
				JointMotor2D motor = hinge.motor;
				motor.motorSpeed = 0f;
				hinge.motor = motor;
				break;
			}
			else {
				yield return new WaitForSeconds(0.1f);
			}
		}
		// Skipped after the raising loop breaks, because flag is still true then.
		while(flag == false) {
			if(platform.localRotation.z < 0.01) {
				JointMotor2D motor = hinge.motor;
				motor.motorSpeed = 0f;
				hinge.motor = motor;
				fix.enabled = true;
				break;
			}
			else {
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
