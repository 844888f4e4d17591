// Stand-in for the Unity engine's components and assets that the game's scripts use: Rigidbody
// (with the plain physics step), AudioSource, GUIText, GUITexture, ParticleEmitter, Collider,
// Collision, Camera, and the blank assets AudioClip, Texture and Font. Nothing is drawn or heard.
using System;

namespace UnityEngine {

	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class Font : Object {
	}

	public class Rigidbody : Component {
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		private Vector3 force;
		private Vector3 torque;

		public void AddForce(Vector3 f)
		{
			force = force + f;
		}

		public void AddTorque(Vector3 t)
		{
			torque = torque + t;
		}

		// No gravity and no collisions; Unity's default angular drag of 0.05 per second.
		internal void Step(float dt)
		{
			velocity = velocity + force / mass * dt;
			angularVelocity = (angularVelocity + torque / mass * dt) * (1f - 0.05f * dt);
			transform.position = transform.position + velocity * dt;
			float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (turn > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
			}
			force = Vector3.zero;
			torque = Vector3.zero;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		private bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class GUIText : Behaviour {
		public string text = string.Empty;
		public Font font;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class Collider : Component {
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
	}

	public class Camera : Behaviour {
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
	}
}
