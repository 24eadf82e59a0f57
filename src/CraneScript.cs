/*
 * Moves a crane through two slider joints and a hinge, each motor speed being the input direction
 * times a constant, and locks a slider with its FixedJoint2D whenever its input is zero.
 * Fixed(true) finds colliders carrying CargoScript in a 2.6 by 0.5 box, joins each to fix_rb with
 * a FixedJoint2D and records it in package; Fixed(false) disables those joints and empties the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraneScript : MonoBehaviour {

	public FixedJoint2D h_fix, v_fix;
	public SliderJoint2D h_slider, v_slider;
	public HingeJoint2D fix_hinge;
	public Sprite fix_on, fix_off;
	public Rigidbody2D fix_rb;
	public List<FixedJoint2D> package = new List<FixedJoint2D>();
	public SpriteRenderer fix_sprite;

	public void MoveHorizontal(int move_h) {
		JointMotor2D dummy_motor = h_slider.motor;
		dummy_motor.motorSpeed = move_h * 1.3f;
		h_slider.motor = dummy_motor;

		if (move_h == 0) {
			h_fix.enabled = true;
		} else {
			h_fix.enabled = false;
		}
	}

	public void MoveVertical(int move_v) {
		JointMotor2D dummy_motor = v_slider.motor;
		dummy_motor.motorSpeed = move_v * 1.1f;
		v_slider.motor = dummy_motor;

		if (move_v == 0) {
			v_fix.enabled = true;
		} else {
			v_fix.enabled = false;
		}
	}

	public void MoveFix(int move_fix) {
		JointMotor2D dummy_motor = fix_hinge.motor;
		dummy_motor.motorSpeed = move_fix * 1.2f;
		fix_hinge.motor = dummy_motor;
	}

	public void Fixed(bool fix) {
		if (fix) {
			fix_sprite.sprite = fix_on;
			// The box uses the parent's z rotation, so the grab area tilts with the crane.
			Collider2D[] target = Physics2D.OverlapBoxAll(transform.position, new Vector2(2.6f, 0.5f), transform.parent.localEulerAngles.z);
			foreach (Collider2D cargo in target) {
				CargoScript cargo_script = cargo.GetComponent<CargoScript>();
				if (cargo_script != null) {
					// A joint left over from an earlier grab is reused instead of a second one
					// being added.
					FixedJoint2D cargo_fix = cargo_script.GetComponent<FixedJoint2D>();
					if (cargo_fix == null) {
						cargo_fix = cargo.gameObject.AddComponent<FixedJoint2D>();
						cargo_fix.connectedBody = fix_rb;
					} else {
						cargo_fix.connectedBody = fix_rb;
						cargo_fix.enabled = true;
					}
					// Grabbed cargo moves to layer 13, and release returns it to layer 9.
					cargo.gameObject.layer = 13;
					package.Add(cargo_fix);
				}
			}
		} else {
			fix_sprite.sprite = fix_off;
			foreach (FixedJoint2D cargo_fix in package) {
				if (cargo_fix != null) {
					cargo_fix.enabled = false;
					cargo_fix.gameObject.layer = 9;
				}
			}
			package.Clear();
		}
	}
}
