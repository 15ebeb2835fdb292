// Stand-in for the Unity engine's camera, sound and renderer components: not Unity's code, only the
// members that the game's scripts and the host part call. Nothing is drawn or heard.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The camera of the object named "Main Camera".
		public static Camera main
		{
			get
			{
				GameObject cObject = GameObject.Find("Main Camera");
				return cObject == null ? null : cObject.GetComponent<Camera>();
			}
		}

		public int pixelWidth { get { return 720; } }
		public int pixelHeight { get { return 1280; } }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(float length)
		{
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			Host.iSoundsPlayed_++;
		}

		public void PlayOneShot(AudioClip clip)
		{
			Host.iSoundsPlayed_++;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleSystem : Component
	{
	}
}
