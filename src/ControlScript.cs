/*
 * Drives a 2D vehicle by setting hinge-joint motors on its rear and front wheels from UI input.
 * Transmission picks the gear values, Gas and Brake set flags, and Total maps the gas/brake pair
 * to GoWheel, BrakeWheel or LooselyWheel. Awake reads a comma-separated equipment list from
 * PlayerPrefs under the key in save, scales power and fuel use, keeps the matching parts and
 * spawns a trailer hinged to the body. A one-second SlowUpdate coroutine burns fuel while move is
 * set and cuts the gas when the tank is empty, while AddFuel refills it at the cost of
 * Manager.cash. SceneUpdate, subscribed in Awake and removed in OnDestroy, resets position and
 * input on each scene change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ControlScript : MonoBehaviour {

	/// <summary>
	/// Static, so every ControlScript shares one value; Total is the only method that sets it true,
	/// and Update and SlowUpdate read it for engine pitch and fuel burn.
	/// </summary>
	public static bool move;

	/// <summary>
	/// power is the base motor torque and eat the fuel spent per SlowUpdate tick; Awake scales both
	/// from the equipment list before any gear is chosen.
	/// </summary>
	[HideInInspector] public float speed, power, eat, factor_speed, dummy_factor;

	public GameObject frame_1, frame_2, muffler_1, muffler_2;
	public AudioSource reverse_sound, brake_sound;
	public Text fuel_txt;
	public GameObject unload_button, male, female, fuel_button, transmission_slow, transmission_fast;
	
	private Transform trailer_transform, trailer_fix;
	public Transform fix_1, fix_2, arrow;

	[Header("wheels: rear -> front")]
	public HingeJoint2D[] wheel_rear, wheel_front;
	public GameObject[] trailer;
	public Sprite full_on, full_off, unload_on, unload_off;
	public string save;
	public Image fuel_null, full_button;

	/// <summary>
	/// fuel runs from 0 to 124; power_now is the torque actually sent to the motors and is assigned
	/// only in Transmission.
	/// </summary>
	private float fuel, now_pitch, dummy_pitch, pitch_factor, transmission_value, power_now;
	private bool gas, brake, full, fuel_bool, unload_trailer, unload_transport, target_trailer;
	private AudioSource sound, transmission_toggle;
	private Rigidbody2D body;
	private TrailerScript trailer_platform, transport_platform;

	private Slider transmission_slider;
	private Coroutine fuel_routine;

	void Awake() {
		body = GetComponent<Rigidbody2D>();
		sound = GetComponent<AudioSource>();
		transmission_toggle = Camera.main.GetComponent<AudioSource>();
		pitch_factor = 1f;
		now_pitch = 0.5f;
		// A full tank is 124, matching the AddFuel clamp; the gauge angle 62 - fuel gives -62
		// degrees when full and 62 when empty.
		fuel = 124f;

		// The saved string must hold at least six integers, because indexes 0 to 5 are read;
		// int.Parse throws on any entry that is not an integer, e.g. "2,1,2,2,1,2" upgrades
		// engine, transmission, full drive and trailer.
		string[] equipment = PlayerPrefs.GetString(save).Split(',');
		int[] number_equipment = new int[equipment.Length];
		for (int i = 0; i < equipment.Length; i++) {
			number_equipment[i] = int.Parse(equipment[i]);
		}

		// engine
		if (number_equipment[0] == 2) {
			// The engine and muffler boosts compound, so with both at level 2 power becomes power
			// * 1.44.
			power *= 1.2f;
		}

		// muffler
		if (number_equipment[1] == 2) {
			power *= 1.2f;
			// Destroy only takes effect at the end of the frame, so the field is nulled to make
			// later checks see the part as gone at once.
			Destroy(muffler_1);
			muffler_1 = null;
		} else {
			Destroy(muffler_2);
			muffler_2 = null;
		}

		// transmission
		if (number_equipment[2] == 2) {
			transmission_slow.SetActive(false);
		} else {
			transmission_fast.SetActive(false);
		}

		// full_wheel
		if (number_equipment[3] < 2) {
			full_button.gameObject.SetActive(false);
		}

		// economy
		if (number_equipment[4] == 2) {
			// Fuel per tick is divided by 1.6, so an eat of 1.0 becomes 0.625.
			eat /= 1.6f;
		}

		// trailer
		if (number_equipment[5] == 2) {
			// frame_2 is used without a null check here, so it must be assigned when the trailer
			// level is 2.
			if (frame_1 != null) {
				Destroy(frame_1);
				frame_1 = null;
			}

			trailer_fix = fix_2;
			transport_platform = frame_2.GetComponent<TrailerScript>();

			if (transport_platform == null) {
				unload_button.SetActive(false);
			}
		} else {
			Destroy(frame_2);
			frame_2 = null;

			trailer_fix = fix_1;
			if (frame_1 != null) {
				transport_platform = frame_1.GetComponent<TrailerScript>();
				if (transport_platform == null) {
					unload_button.SetActive(false);
				}
			} else {
				unload_button.SetActive(false);
			}
		}

		// create trailer
		if (Manager.trailer_number > -1) {
			// A trailer_number of -1 or below means no trailer; otherwise it indexes the prefab
			// array, which is then dropped so only the spawned copy stays referenced.
			trailer_transform = Instantiate(trailer[Manager.trailer_number], trailer_fix.position, trailer_fix.rotation).transform;
			trailer_transform.parent = transform.parent;
			// The trailer's own HingeJoint2D is connected to this body, so physics tows it.
			trailer_transform.GetComponent<HingeJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
			trailer_platform = trailer_transform.GetComponentInChildren<TrailerScript>();
			trailer = null;
		}

		// driver on
		if (PlayerPrefs.GetInt("Animal") == 0) {
			Destroy(female);
			female = null;
		} else {
			Destroy(male);
			male = null;
		}

		// fuel button
		if (Manager.scene_number == 2 || Manager.scene_number == 3) {
			fuel_button.SetActive(true);
		} else {
			fuel_button.SetActive(false);
		}

		// wheel -> stop
		transmission_value = 0f;
		move = false;
		Manager.SceneUpdate += SceneUpdate;
	}

	/// <summary>
	/// Runs after Awake and again on each re-enable, and each call starts a new SlowUpdate;
	/// deactivating the GameObject stops the earlier one.
	/// </summary>
	void OnEnable() {
		gas = false;
		brake = false;
		move = false;
		// In a gear the wheels are released to roll, while in neutral a zero-speed motor holds
		// them.
		if (transmission_value != 0f) {
			LooselyWheel();
		} else {
			BrakeWheel();
		}
		StartCoroutine(SlowUpdate());
	}

	void SceneUpdate(int scene_count) {
		// vehicle update -> cause of some bugs
		transform.localPosition = new Vector3(0f, 0f, 0f);
		transform.localRotation = Quaternion.identity;

		if (trailer_transform != null) {
			// The trailer is put back on the hitch point so it follows the vehicle's jump back to
			// its local origin.
			trailer_transform.position = trailer_fix.position;
			trailer_transform.rotation = trailer_fix.rotation;
		}

		// move -> false
		gas = false;
		brake = false;
		move = false;

		// wheel -> stop
		if (transmission_value != 0f) {
			LooselyWheel();
		} else {
			BrakeWheel();
		}
		now_pitch = 0.5f;
		sound.pitch = now_pitch;

		// fuel button
		if (scene_count == 2 || scene_count == 3) {
			fuel_button.SetActive(true);
		} else {
			fuel_button.SetActive(false);
		}
	}

	void Update() {
		if (move) {
			// The target pitch is horizontal speed divided by dummy_factor, times the gear factor,
			// with a floor of 1.2 * pitch_factor; e.g. speed 20 over 10 gives 2, while speed 5
			// gives 0.5 and so targets 1.2. The Lerp rate of deltaTime * 3 eases toward that
			// target.
			dummy_pitch = Mathf.Abs(body.velocity.x) / dummy_factor * pitch_factor;
			if (dummy_pitch < 1.2f) {
				now_pitch = Mathf.Lerp(now_pitch, 1.2f * pitch_factor, Time.deltaTime * 3f);
			} else {
				now_pitch = Mathf.Lerp(now_pitch, dummy_pitch, Time.deltaTime * 3f);
			}
		} else {
			now_pitch = Mathf.Lerp(now_pitch, 0.5f, Time.deltaTime * 3f);
		}
		sound.pitch = Mathf.Clamp(now_pitch, 0.5f, 3f);
	}

	public void CraneToggle(bool crane) {
		if (crane) {	// crane mode -> transmission: neutral & move sound: off, input: stop
			if (transmission_slider != null) {
				// The slider is moved back to 0 as well, so the UI shows the same neutral gear the
				// code uses.
				transmission_slider.value = 0;
			}
			transmission_value = 0f;

			// wheel -> stop
			gas = false;
			brake = false;
			move = false;
			BrakeWheel();

			if (reverse_sound != null) {
				reverse_sound.Stop();
			}
			sound.enabled = false;
		} else {
			sound.enabled = true;
		}
	}

	public void Transmission(Slider slider) {
		transmission_slider = slider;
		// Values: 0 is neutral, 1 gives speed factor 1, 2 gives 1.3 with 60% torque, and -1 gives
		// -0.8 with the reverse sound; any other value changes nothing but still plays the toggle
		// sound.
		int value = (int)transmission_slider.value;
		if (value == 0) {
			pitch_factor = 1f;
			power_now = power;
			transmission_value = 0f;
			BrakeWheel();
			
			if (reverse_sound != null) {
				reverse_sound.Stop();
			}
		} else if (value == 1) {
			pitch_factor = 1f;
			power_now = power;
			transmission_value = 1f;
			// Total reapplies the motors, so a gear change while the gas is held takes effect at
			// once.
			Total();

			if (reverse_sound != null) {
				reverse_sound.Stop();
			}
		} else if (value == 2) {
			pitch_factor = 0.7f;
			power_now = power * 0.6f;
			transmission_value = 1.3f;
			Total();

			if (reverse_sound != null) {
				reverse_sound.Stop();
			}
		} else if (value == -1) {
			pitch_factor = 0.8f;
			power_now = power;
			transmission_value = -0.8f;
			Total();
			
			if (reverse_sound != null) {
				reverse_sound.Play();
			}
		}
		transmission_toggle.Play();
	}

	public void Gas(bool _gas) {
		// With an empty tank the input is ignored and the last gas state stays.
		if (fuel > 0) {
			gas = _gas;
			Total();
		}
	}

	public void Brake(bool _brake) {
		if (fuel > 0) {
			brake = _brake;
			Total();
			// The brake sound plays when the brake is released, not when it is pressed.
			if (!brake && brake_sound != null) {
				brake_sound.Play();
			}
		}
	}

	public void OnFull() {
		if (!full) {	// off -> on
			full = true;
			full_button.sprite = full_on;
			// Doubling and then halving cancel exactly, so full drive costs twice the fuel only
			// while it is on.
			eat *= 2f;	// economy
			Total();
		} else {	// on -> off
			full = false;
			full_button.sprite = full_off;
			eat /= 2f;
			// The front motors are released first; Total then drives the rear wheels again if the
			// gas is held.
			LooselyWheel();
			Total();
		}
	}

	// 0 0 -> 0
	// 0 1 -> b
	// 1 0 -> g
	// 1 1 -> b
	void Total() {
		// Brake wins over gas; with neither pressed in neutral the motors keep their last state,
		// which is the BrakeWheel hold.
		if (gas && !brake) {
			move = true;
			GoWheel();
		} else if (!gas && brake) {
			move = false;
			BrakeWheel();
		} else if (gas && brake) {
			move = false;
			BrakeWheel();
		} else if (!gas && !brake) {
			move = false;
			if (transmission_value != 0f) {
				LooselyWheel();
			}
		}
	}

	/// <summary>
	/// Rear motor speed is speed * transmission_value, e.g. speed 100 in gear 2 gives 130, and the
	/// front gets 130 * factor_speed only with full drive on.
	/// </summary>
	void GoWheel() {
		foreach (HingeJoint2D wheel in wheel_rear) {  // "go" rear wheel
			if (wheel != null) {
				JointMotor2D jm2D = wheel.motor;
				
				jm2D.maxMotorTorque = power_now;
				jm2D.motorSpeed = speed * transmission_value;
				wheel.motor = jm2D;
				wheel.useMotor = true;
			}
		}
		if (full) { // "go" front wheel
			foreach (HingeJoint2D wheel in wheel_front) {
				if (wheel != null) {
					JointMotor2D jm2D = wheel.motor;

					jm2D.maxMotorTorque = power_now;
					jm2D.motorSpeed = speed * transmission_value * factor_speed;
					wheel.motor = jm2D;
					wheel.useMotor = true;
				}
			}
		} else {
			foreach (HingeJoint2D wheel in wheel_front) {
				if (wheel != null) {
					wheel.useMotor = false;
				}
			}
		}
	}

	/// <summary>
	/// Holds every wheel, front included whatever full is, with a zero-speed motor at power_now
	/// torque.
	/// </summary>
	void BrakeWheel() {
		foreach (HingeJoint2D wheel in wheel_rear) {
			if (wheel != null) {
				JointMotor2D jm2D = wheel.motor;

				jm2D.maxMotorTorque = power_now;
				jm2D.motorSpeed = 0f;
				wheel.motor = jm2D;
				wheel.useMotor = true;
			}
		}
		foreach (HingeJoint2D wheel in wheel_front) {
			if (wheel != null) {
				JointMotor2D jm2D = wheel.motor;

				jm2D.maxMotorTorque = power_now;
				jm2D.motorSpeed = 0f;
				wheel.motor = jm2D;
				wheel.useMotor = true;
			}
		}
	}

	/// <summary>
	/// Turning every motor off lets all the wheels roll freely.
	/// </summary>
	void LooselyWheel() {
		foreach (HingeJoint2D wheel in wheel_rear) {
			if (wheel != null) {
				wheel.useMotor = false;
			}
		}
		foreach (HingeJoint2D wheel in wheel_front) {
			if (wheel != null) {
				wheel.useMotor = false;
			}
		}
	}

	/// <summary>
	/// Switches the target between the towed trailer and the vehicle's own platform; the button
	/// shows the sprite for the next action on the new target and is hidden when that target has no
	/// TrailerScript.
	/// </summary>
	public void TargetTrailer() {
		if (!target_trailer) {
			target_trailer = true;
			if (trailer_platform != null) {
				if (!unload_trailer) {
					unload_button.GetComponent<Image>().sprite = unload_on;
				} else {
					unload_button.GetComponent<Image>().sprite = unload_off;
				}
				unload_button.SetActive(true);
			} else {
				unload_button.SetActive(false);
			}
		} else {
			target_trailer = false;
			if (transport_platform != null) {
				if (!unload_transport) {
					unload_button.GetComponent<Image>().sprite = unload_on;
				} else {
					unload_button.GetComponent<Image>().sprite = unload_off;
				}
				unload_button.SetActive(true);
			} else {
				unload_button.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The targeted platform must be non-null; TargetTrailer and Awake hide the button otherwise.
	/// The stored state is flipped and passed to TrailerScript.Unload.
	/// </summary>
	public void Unload() {
		if (target_trailer) {
			if (!unload_trailer) {
				unload_button.GetComponent<Image>().sprite = unload_off;
			} else {
				unload_button.GetComponent<Image>().sprite = unload_on;
			}
			unload_trailer = !unload_trailer;
			trailer_platform.Unload(unload_trailer);
		} else {
			if (!unload_transport) {
				unload_button.GetComponent<Image>().sprite = unload_off;
			} else {
				unload_button.GetComponent<Image>().sprite = unload_on;
			}
			unload_transport = !unload_transport;
			transport_platform.Unload(unload_transport);
		}
	}

	IEnumerator SlowUpdate() {
		while (true) {
			// The gauge shows the value before this tick's burn, rounded to one decimal.
			fuel_txt.text = (Mathf.Round(fuel * 10f) / 10f).ToString();
			arrow.rotation = Quaternion.Euler(0f, 0f, 62f - fuel);
			if (move) {
				fuel -= eat;
			}
			// Fuel can end below zero by up to one eat, e.g. 0.4 - 1 = -0.6; once empty, gas is
			// cut, the warning is shown and the engine sound is muted, while below 10 the warning
			// blinks each second.
			if (fuel <= 0f && gas == true) {
				gas = false;
				brake = false;
				Total();
				fuel_null.enabled = true;
				sound.enabled = false;
			} else if (fuel < 10f && fuel > 0f) {
				fuel_null.enabled = !fuel_null.enabled;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// true restarts the refill coroutine; false clears fuel_bool, so the running loop exits at its
	/// next check.
	/// </summary>
	public void BuyFuel(bool add_fuel) {
		if (add_fuel) {
			fuel_bool = true;
			if (fuel_routine != null) {
				StopCoroutine(fuel_routine);
			}
			fuel_routine = StartCoroutine(AddFuel());
		} else {
			fuel_bool = false;
		}
	}

	IEnumerator AddFuel() {
		// add fuel + money change
		while (fuel < 124f && (Manager.cash > 21 && fuel_bool)) {
			Manager.cash -= 15;
			Manager.isCashUpdate();
			// The += inside the argument both updates fuel and passes the new value, which is then
			// capped at 124.
			fuel = Mathf.Clamp(fuel += 2f, 0f, 124f);
			fuel_txt.text = (Mathf.Round(fuel * 10f) / 10f).ToString();
			arrow.rotation = Quaternion.Euler(0f, 0f, 62f - fuel);
			yield return new WaitForSeconds(0.4f);
		}

		// check fuel
		if (fuel > 0 && !sound.enabled) {
			sound.enabled = true;
		}
		if (fuel > 10 && fuel_null.enabled) {
			fuel_null.enabled = false;
		}
	}

	public void Toggle() {
		Manager.Toggle();
	}

	void OnDestroy() {
		Manager.SceneUpdate -= SceneUpdate;
	}
}
