using UnityEngine;

namespace burger {

	public static class TextureExtensions {

		/// <summary>
		/// Returns a copy whose rows are split into equal bands, one for each colour, the first at
		/// the bottom. Each pixel is multiplied by its band's colour, so white art takes the colour.
		/// </summary>
		public static Texture2D RecolorSections(this Texture texture, string[] colors) {
			Color[] pixels = ((Texture2D)texture).GetPixels();
			var bands = new Color[colors.Length];
			for (int i = 0; i < colors.Length; i++) {
				ColorUtility.TryParseHtmlString(colors[i], out bands[i]);
			}
			for (int i = 0; i < pixels.Length; i++) {
				int row = i / texture.width;
				pixels[i] *= bands[row * colors.Length / texture.height];
			}
			var recolored = new Texture2D(texture.width, texture.height);
			recolored.SetPixels(pixels);
			recolored.Apply();
			return recolored;
		}

	}

}
