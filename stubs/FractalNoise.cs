// Stand-in for the FractalNoise class of Unity's procedural examples: hybrid multifractal over Perlin noise.
public class FractalNoise
{
	Perlin m_noise = new Perlin();
	float m_lacunarity;
	float m_octaves;

	// Weight of each octave: its frequency to the power -H.
	float[] m_exponents;

	public FractalNoise(float inH, float inLacunarity, float inOctaves)
	{
		m_lacunarity = inLacunarity;
		m_octaves = inOctaves;
		m_exponents = new float[(int)inOctaves + 1];
		float frequency = 1f;
		for (int i = 0; i < m_exponents.Length; i++)
		{
			m_exponents[i] = (float)System.Math.Pow(frequency, -inH);
			frequency *= inLacunarity;
		}
	}

	// Each octave adds its signal scaled by the sum so far, so smooth places stay smooth and rough places get rougher.
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (m_noise.Noise(x, y, 0f) + offset) * m_exponents[0];
		float weight = result;
		x *= m_lacunarity;
		y *= m_lacunarity;
		int i;
		for (i = 1; weight > 0.001f && i < (int)m_octaves; i++)
		{
			if (weight > 1f)
			{
				weight = 1f;
			}
			float signal = (m_noise.Noise(x, y, 0f) + offset) * m_exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= m_lacunarity;
			y *= m_lacunarity;
		}

		// The fractional part of the octave count adds a last, partial octave.
		float remainder = m_octaves - (int)m_octaves;
		if (remainder > 0f)
		{
			result += remainder * m_noise.Noise(x, y, 0f) * m_exponents[i];
		}
		return result;
	}
}
