/*
 * Adds wheel-spin effects to a body. While it touches ground and spins faster than it rolls, each
 * contact step emits one solid or soft particle at the contact point and plays the sound;
 * otherwise the sound stops. The soft particle material follows BackgroundScript.ChangeMaterial,
 * which the script joins on start and leaves on destroy.
 */
using UnityEngine;
public class MotorScript : MonoBehaviour
{
	public ParticleSystem solid;
	public ParticleSystem soft;
	string ground;
	AudioSource sound;
	Rigidbody2D body;
	Transform _solid;
	Transform _soft;

	void Start()
	{
		sound = GetComponent<AudioSource>();
		body = GetComponent<Rigidbody2D>();
		_solid = solid.transform;
		_soft = soft.transform;
		BackgroundScript.ChangeMaterial += ChangeMaterial;
	}
	void ChangeMaterial(Material soft_material)
	{
		soft.GetComponent<ParticleSystemRenderer>().material = soft_material;
	}
	void OnCollisionStay2D(Collision2D collision)
	{
		// Slip test: angularVelocity is in degrees per second, so 600 gives 5, and the wheel
		// counts as slipping while the absolute velocity.x is below 5. ControlScript.move must
		// also be true.
		if ((Mathf.Abs(body.angularVelocity) / 120) > Mathf.Abs(body.velocity.x) && ControlScript.move)
		{
			ground = collision.gameObject.tag;
			if (ground == "Solid")
			{
				// Particles are aimed to the side that matches the spin direction.
				if (body.angularVelocity < 0)
				{
					_solid.rotation = Quaternion.Euler(-20, -90, 0);
				}
				else
				{
					_solid.rotation = Quaternion.Euler(-20, 90, 0);
				}
				_solid.position = collision.contacts[0].point;
				solid.Emit(1);
				if (!sound.isPlaying)
				{
					sound.Play();
				}
			}
			else if (ground == "Soft")
			{
				if (body.angularVelocity <= 0)
				{
					_soft.rotation = Quaternion.Euler(-45, -90, 0);
				}
				else
				{
					_soft.rotation = Quaternion.Euler(-45, 90, 0);
				}
				_soft.position = collision.contacts[0].point;
				soft.Emit(1);
				if (!sound.isPlaying)
				{
					sound.Play();
				}
			}
		}
		else
		{
			if (sound.isPlaying)
			{
				sound.Stop();
			}
		}
	}
	void OnCollisionExit2D(Collision2D collision)
	{
		if (sound.isPlaying)
		{
			sound.Stop();
		}
	}
	void OnDestroy()
	{
		// Unsubscribing from the static event stops it from calling into a destroyed object.
		BackgroundScript.ChangeMaterial -= ChangeMaterial;
	}
}
