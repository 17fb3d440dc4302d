// Stand-in for the Unity engine (not rebuilt): assets, renderers, sound and particles keep their
// state; nothing is drawn or played.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		Material instance;

		public bool enabled = true;
		public Material sharedMaterial = new Material();

		/// <summary>The renderer's own copy of its shared material, made on first use.</summary>
		public Material material {
			get {
				if (instance == null)
					instance = new Material(sharedMaterial);
				return instance;
			}
			set { instance = value; }
		}

		internal override Component Clone()
		{
			Renderer r = (Renderer)base.Clone();
			r.instance = null;
			return r;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public AudioClip lastOneShot;

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShot = clip;
		}
	}

	/// <summary>Alive from its creation (or copy) until its duration has passed.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float startTime = Time.time;

		public bool IsAlive()
		{
			return Time.time - startTime < duration;
		}

		internal override Component Clone()
		{
			ParticleSystem p = (ParticleSystem)base.Clone();
			p.startTime = Time.time;
			return p;
		}
	}
}
