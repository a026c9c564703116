// Stand-ins for Unity's assets: art and sound are blank placeholders with a name (and a length for clips).
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Unity builds a Texture2D from a width and height, not a name.
		/// </summary>
		public Texture2D(string name)
		{
			this.name = name;
		}
	}

	public class Font : Object
	{
		public Font(string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material(string name)
		{
			this.name = name;
		}
	}

	public class AudioClip : Object
	{
		private float m_length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			m_length = length;
		}

		public float length
		{
			get { return m_length; }
		}
	}
}
