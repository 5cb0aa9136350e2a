// Stand-in for Unity's UnityEngine.Random: a seedable xorshift128 generator, so runs repeat.
namespace UnityEngine {
	public static class Random {
		static uint s0, s1, s2, s3;
		static int s_Seed;

		static Random() {
			InitState(0);
		}

		public static void InitState(int seed) {
			s_Seed = seed;
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		public static int seed {
			get { return s_Seed; }
			set { InitState(value); }
		}

		static uint Next() {
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ (t ^ (t >> 8));
			return s3;
		}

		// 0 and 1 both included.
		public static float value {
			get { return (Next() & 0x007FFFFFu) * (1f / 8388607f); }
		}

		public static float Range(float min, float max) {
			float t = value;
			return (1f - t) * min + t * max;
		}

		// max is excluded; with min > max the result lies in (max, min].
		public static int Range(int min, int max) {
			if (min < max)
				return (int)(min + (long)(Next() % (uint)((long)max - min)));
			if (min > max)
				return (int)(min - (long)(Next() % (uint)((long)min - max)));
			return min;
		}
	}
}
