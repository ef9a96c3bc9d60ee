// Stand-in for the Unity engine, not Unity itself: assets loaded from the output's
// Assets/Resources folder. Images are blank: a .png gives a white texture of its header's size.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Resources {

		/// <summary>
		/// A TextAsset from PATH.yaml or a Texture2D from PATH.png; null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
			string name = Path.GetFileName(path);
			if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".yaml")) {
				return new TextAsset(File.ReadAllText(file + ".yaml")) { name = name } as T;
			}
			if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png")) {
				byte[] header = File.ReadAllBytes(file + ".png");
				var texture = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20))) { name = name };
				texture.SetPixels(Enumerable.Repeat(Color.white, texture.width * texture.height).ToArray());
				return texture as T;
			}
			return null;
		}
	}

	public class TextAsset : Object {

		public string text { get; }

		public TextAsset(string text) {
			this.text = text;
		}
	}

	public class Texture : Object {

		public int width { get; protected set; }

		public int height { get; protected set; }
	}

	/// <summary>
	/// Pixels run row by row from the bottom row up, as in Unity.
	/// </summary>
	public class Texture2D : Texture {

		private Color[] pixels;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() {
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors) {
			pixels = (Color[])colors.Clone();
		}

		public void Apply() {
		}
	}

	public class Sprite : Object {

		public Texture2D texture { get; }
	}

}
