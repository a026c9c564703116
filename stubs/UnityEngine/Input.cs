// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode: the host sets them for each frame.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public struct Touch
	{
		private int m_fingerId;
		private Vector2 m_position;
		private TouchPhase m_phase;

		internal Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			m_fingerId = fingerId;
			m_position = position;
			m_phase = phase;
		}

		public int fingerId { get { return m_fingerId; } }
		public Vector2 position { get { return m_position; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	public static class Input
	{
		private static Touch[] s_touches = new Touch[0];
		private static KeyCode s_key;

		internal static void Set(Touch[] touches, KeyCode key)
		{
			s_touches = touches ?? new Touch[0];
			s_key = key;
		}

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		// On a device a new touch also counts as the mouse button
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began;
		}

		public static Vector3 mousePosition
		{
			get { return s_touches.Length > 0 ? (Vector3)s_touches[0].position : Vector3.zero; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && s_key == key;
		}
	}
}
