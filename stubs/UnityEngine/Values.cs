// Stand-in for the Unity engine, not Unity itself: values, logging, paths and attributes that the
// game's scripts use, written from their calls.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public struct Vector2 {

		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		/// <summary>
		/// Approximate, as in Unity: points closer than 1e-5 are equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) {
			return (a - b).magnitude < 1e-5f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		/// <summary>
		/// Approximate, through ==, unlike Unity, whose Equals compares the three components
		/// exactly.
		/// </summary>
		public override bool Equals(object other) {
			return other is Vector3 v && this == v;
		}

		/// <summary>
		/// Every vector hashes to 0 here, unlike Unity, which hashes the components.
		/// </summary>
		public override int GetHashCode() {
			return 0;
		}
	}

	public static class Mathf {

		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}

		public static float Clamp(float value, float min, float max) {
			// Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which
			// does not check.
			return Math.Clamp(value, min, max);
		}
	}

	public struct Color {

		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1, 1, 1); }
		}

		public static Color operator *(Color x, Color y) {
			return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
		}
	}

	public static class ColorUtility {

		/// <summary>
		/// Reads #RRGGBB and #RRGGBBAA.
		/// </summary>
		public static bool TryParseHtmlString(string htmlString, out Color color) {
			color = default(Color);
			// Three- and four-digit forms and colour names give false here, unlike Unity, which
			// reads them.
			if (htmlString == null || !htmlString.StartsWith("#") || (htmlString.Length != 7 && htmlString.Length != 9)
				|| !uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value)) {
				return false;
			}
			if (htmlString.Length == 7) {
				value = value << 8 | 0xFF;
			}
			color = new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
			return true;
		}
	}

	public static class Debug {

		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public static class Application {

		private static string persistentDataPath_s = Path.Combine(AppContext.BaseDirectory, "persistent");

		/// <summary>
		/// Created on first use. A host or test may point it elsewhere before the first save.
		/// </summary>
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(persistentDataPath_s);
				return persistentDataPath_s;
			}
			set { persistentDataPath_s = value; }
		}

		/// <summary>
		/// The stand-in has no editor, so it is always playing.
		/// </summary>
		public static bool isPlaying {
			get { return true; }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {

		public TooltipAttribute(string tooltip) {
		}
	}

}
