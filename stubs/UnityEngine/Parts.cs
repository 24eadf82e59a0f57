// Stand-in for the Unity engine, not its code: media, rendering, camera and 2D physics parts that
// keep their state and simulate nothing, written for the scripts in src/ to run outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object { }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] double started;

		public void Play() { playing = true; started = Engine.time; }
		public void Stop() { playing = false; }
		// A clip stops playing after its length; a source without one plays until stopped.
		public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy && (clip == null || Engine.time - started < clip.length); } }
		public override string ToString() { return "AudioSource " + (enabled ? "" : "disabled ") + (isPlaying ? "playing " : "silent ") + (clip != null ? clip.name + " " : "") + "pitch " + pitch.ToString("0.##"); }
	}

	public class ParticleSystem : Component
	{
		[System.NonSerialized] bool playing;
		[System.NonSerialized] int emitted;
		public bool isPlaying { get { return playing; } }
		// Nothing is simulated, so every emitted particle stays counted.
		public int particleCount { get { return emitted; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Emit(int count) { emitted += count; }
		public override string ToString() { return "ParticleSystem " + (playing ? "playing" : "stopped") + ", emitted " + emitted; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override string ToString() { return "SpriteRenderer " + (sprite != null ? sprite.name + " " : "") + color; }
	}

	public class Camera : Behaviour
	{
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.tag == "MainCamera" && go.activeInHierarchy)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
		public override string ToString() { return "Canvas scale " + scaleFactor.ToString("0.###"); }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public override string ToString() { return "Rigidbody2D velocity " + velocity + " angular " + angularVelocity.ToString("0.##"); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; }
		public ContactPoint2D[] contacts { get; }
		internal Collision2D(GameObject other, Vector2 point)
		{
			gameObject = other;
			contacts = new[] { new ContactPoint2D { point = point } };
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
		public float maxMotorTorque;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class AnchoredJoint2D : Joint2D { }

	public class FixedJoint2D : AnchoredJoint2D
	{
		public override string ToString() { return "FixedJoint2D " + (enabled ? "locked" : "free"); }
	}

	public class HingeJoint2D : AnchoredJoint2D
	{
		public JointMotor2D motor;
		public bool useMotor;
		public override string ToString() { return "HingeJoint2D " + (enabled ? "" : "disabled ") + (useMotor ? "motor " : "free ") + "speed " + motor.motorSpeed.ToString("0.##") + " torque " + motor.maxMotorTorque.ToString("0.##"); }
	}

	public class SliderJoint2D : AnchoredJoint2D
	{
		public JointMotor2D motor;
		public override string ToString() { return "SliderJoint2D speed " + motor.motorSpeed.ToString("0.##"); }
	}

	public static class Physics2D
	{
		/// <summary>The active colliders whose position lies inside the box turned by angle degrees.</summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
		{
			List<Collider2D> found = new List<Collider2D>();
			Quaternion back = Quaternion.Euler(0f, 0f, -angle);
			foreach (GameObject go in Engine.objects)
			{
				Collider2D collider = go.GetComponent<Collider2D>();
				if (collider != null && collider.enabled && go.activeInHierarchy)
				{
					// Only the object's position is tested, not the collider's shape, unlike
					// Unity, which returns every collider whose shape touches the box.
					Vector3 local = back * (go.transform.position - (Vector3)point);
					if (Mathf.Abs(local.x) <= size.x / 2f && Mathf.Abs(local.y) <= size.y / 2f)
					{
						found.Add(collider);
					}
				}
			}
			return found.ToArray();
		}
	}
}
