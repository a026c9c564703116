// Stand-in for Unity's immediate-mode GUI: a button is true in the frame where a tap falls inside its rect (rects
// from the top-left corner); what is drawn is kept so that the host can print the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static List<string> s_drawn = new List<string>();

		internal static void BeginFrame()
		{
			s_drawn.Clear();
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Draw("box", position, text, style);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("label", position, text, style);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("button", position, text, style);
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				float x = touch.position.x;
				float y = Screen.height - touch.position.y;
				if (touch.phase == TouchPhase.Began
					&& x >= Mathf.Min(position.x, position.x + position.width) && x < Mathf.Max(position.x, position.x + position.width)
					&& y >= Mathf.Min(position.y, position.y + position.height) && y < Mathf.Max(position.y, position.y + position.height))
				{
					return true;
				}
			}
			return false;
		}

		private static void Draw(string kind, Rect r, string text, GUIStyle style)
		{
			string background = style.normal.background ? style.normal.background.name : "-";
			s_drawn.Add(string.Format("{0} ({1:0},{2:0},{3:0},{4:0}) \"{5}\" {6}", kind, r.x, r.y, r.width, r.height, text.Replace("\n", "\\n"), background));
		}
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public Font font;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}
}
