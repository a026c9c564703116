// Stand-ins for Unity's renderers, GUI elements, text meshes, cameras and gizmos: state only, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material("Default");
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth;
		public float endWidth;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Texture texture;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		public Material material = new Material("Font Material");
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Camera : Behaviour
	{
		// The enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// This stub draws nothing, while Unity draws a wire box in the Scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
