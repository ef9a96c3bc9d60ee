using System.Collections.Generic;

namespace burger {

	/// <summary>
	/// The game's source of chance. Being in namespace burger, it is the Random the scripts mean.
	/// </summary>
	public static class Random {

		private static readonly System.Random random_s = new System.Random();

		/// <summary>
		/// From min up to, but not including, max.
		/// </summary>
		public static int Range(int min, int max) {
			return random_s.Next(min, max);
		}

		public static float Range(float min, float max) {
			return (float)Range((double)min, max);
		}

		public static double Range(double min, double max) {
			return min + random_s.NextDouble() * (max - min);
		}

		public static bool Bool() {
			return random_s.Next(2) == 0;
		}

		/// <summary>
		/// Fisher-Yates, in place.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list) {
			for (int i = list.Count - 1; i > 0; i--) {
				int j = random_s.Next(i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
		}

	}

}
