// Stand-in for the Perlin noise class of Unity's procedural examples: smooth 3D gradient noise, about -1..1 around 0.
public class Perlin
{
	const int k_size = 256;

	// Lattice points pick their gradient through the shuffled table, doubled to skip wrapping.
	int[] m_perm = new int[k_size * 2];
	float[] m_gradients = new float[k_size * 3];

	public Perlin()
	{
		System.Random random = new System.Random(1);
		for (int i = 0; i < k_size; i++)
		{
			// A direction picked evenly from inside the unit ball, then made unit length.
			float gx, gy, gz, length;
			do
			{
				gx = (float)random.NextDouble() * 2f - 1f;
				gy = (float)random.NextDouble() * 2f - 1f;
				gz = (float)random.NextDouble() * 2f - 1f;
				length = gx * gx + gy * gy + gz * gz;
			}
			while (length > 1f || length < 0.01f);
			length = (float)System.Math.Sqrt(length);
			m_gradients[i * 3] = gx / length;
			m_gradients[i * 3 + 1] = gy / length;
			m_gradients[i * 3 + 2] = gz / length;
			m_perm[i] = i;
		}
		for (int i = k_size - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int swap = m_perm[i];
			m_perm[i] = m_perm[j];
			m_perm[j] = swap;
		}
		for (int i = 0; i < k_size; i++)
		{
			m_perm[k_size + i] = m_perm[i];
		}
	}

	public float Noise(float x, float y, float z)
	{
		int ix = (int)System.Math.Floor(x);
		int iy = (int)System.Math.Floor(y);
		int iz = (int)System.Math.Floor(z);
		float fx = x - ix;
		float fy = y - iy;
		float fz = z - iz;
		ix &= k_size - 1;
		iy &= k_size - 1;
		iz &= k_size - 1;

		float u = Fade(fx);
		float v = Fade(fy);
		float w = Fade(fz);

		// Blend the eight corners' ramps along x, then y, then z.
		float result = 0f;
		for (int cz = 0; cz < 2; cz++)
		{
			float plane = 0f;
			for (int cy = 0; cy < 2; cy++)
			{
				float n0 = Corner(ix, iy + cy, iz + cz, fx, fy - cy, fz - cz);
				float n1 = Corner(ix + 1, iy + cy, iz + cz, fx - 1f, fy - cy, fz - cz);
				float line = n0 + (n1 - n0) * u;
				plane = cy == 0 ? line : plane + (line - plane) * v;
			}
			result = cz == 0 ? plane : result + (plane - result) * w;
		}
		return result;
	}

	// The ramp of one lattice point's gradient at offset (dx, dy, dz) from it.
	float Corner(int ix, int iy, int iz, float dx, float dy, float dz)
	{
		int g = m_perm[m_perm[m_perm[ix] + iy] + iz] * 3;
		return m_gradients[g] * dx + m_gradients[g + 1] * dy + m_gradients[g + 2] * dz;
	}

	// 6t^5 - 15t^4 + 10t^3: flat at both ends so the noise has no creases.
	static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}
}
