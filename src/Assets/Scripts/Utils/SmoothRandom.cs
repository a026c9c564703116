/*
 * Static helpers that return smoothly varying values from one shared, lazily created FractalNoise,
 * sampled along Time.time scaled by speed; GetVector3 uses a different offset for each axis.
 */
using UnityEngine;

public class SmoothRandom 
{
	
	static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed) 
	{
		float time = (Time.time*0.01f) * speed;
		float x = Get().HybridMultifractal(time, 15.73f, 0.58f);
		float y = Get().HybridMultifractal(time, 63.94f, 0.58f);
		float z = Get().HybridMultifractal(time, 0.2f, 0.58f);
		return new Vector3(x, y, z);
	}
	
	public static float Get(float speed) 
	{
		float time = (Time.time*0.01f) * speed;
		return Get().HybridMultifractal(time * 0.01f, 15.7f, 0.65f);
	}

	static FractalNoise Get()
	{
		if( s_Noise == null ) 
		{
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		}
		return s_Noise;
	}
}
