/*
 * Holds one static flag, m_isLoaded, shared across every instance and scene.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour 
{	
	public static bool m_isLoaded;
}
