/*
 * Extends UI Text to show images inline: [[key]] markers in the text become quad tags, and a pool
 * of RawImage children is placed over the space those tags reserve. SetVerticesDirty and
 * OnPopulateMesh both call UpdateIconsAndVertices, which expands the text, records each tag's
 * vertices, grows the pool and assigns textures and sizes. OnPopulateMesh then builds the mesh
 * from the expanded text, reads vertex positions and moves each image there. Textures come from
 * Resources by key, else from the inspector icon list, and tags and pool images are paired by
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace burger
{
	public class TextPlus : Text
	{
		/// <summary>
		/// Text actually handed to the mesh generator: the stored text with every [[key]] expanded
		/// into a quad tag.
		/// </summary>
		private string actualOutputText;
		/// <summary>
		/// RawImage children reused across rebuilds; the i-th entry shows the i-th quad tag found
		/// in the output text.
		/// </summary>
		private readonly List<RawImage> insertedImagePool = new List<RawImage>();
		
		[SerializeField, Tooltip("If icons to use are known in advance, include them here, and surround key text with \"[[ ]]\" in the Text field.")] 
		private IconName[] inspectorIconList;
		
		private readonly List<ShiftedTextVertices> imageReplacedTextVertices = new List<ShiftedTextVertices>();
		[SerializeField] public Vector2 imageOffset = Vector2.zero;

		/// <summary>
		/// Group 1 captures the size value and group 2 the rest of the tag, which is used as the
		/// texture key.
		/// </summary>
		private static readonly Regex nonVisibleTagRegex_s = new Regex("\\<quad color=#00000000 size=(\\d*\\.?\\d+%?) (.+?)\\s*/\\>", RegexOptions.Singleline);
		private List<Vector2> iconActualPositions = new List<Vector2>();

		// ----------------------------------------------------------------------------------
		#region UI

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			// Swap in the expanded text only for the base mesh build and restore it afterwards, so
			// the stored text keeps its [[ ]] markers.
			string tempText = m_Text;
			m_Text = actualOutputText;
			
			base.OnPopulateMesh(toFill);
			m_Text = tempText;

			// Rebuilt here because GetVertexActualPositions clears the vertex list after reading
			// it; the positions then come from the mesh just filled.
			UpdateIconsAndVertices();
			iconActualPositions = GetVertexActualPositions(toFill, imageReplacedTextVertices, insertedImagePool, imageOffset);
			UpdateIconPositions();
		}

		/// <summary>
		/// Recomputes the output text and pool on every dirtying, so the text is current before the
		/// next OnPopulateMesh and surplus icons are hidden at once.
		/// </summary>
		public override void SetVerticesDirty()
		{
			base.SetVerticesDirty();
			UpdateIconsAndVertices();
			UpdateIconPoolVisibility();
		}

		#endregion
		
		// ----------------------------------------------------------------------------------
		#region HELPERS

		protected void UpdateIconsAndVertices()
		{
			// Check if any icons have been deleted
			insertedImagePool.RemoveAll( image => image == null);
			// Sometimes the icons get deleted but the reference stays in the pool
			if (insertedImagePool.Count == 0)
			{
				GetComponentsInChildren(insertedImagePool);
			}
			
			actualOutputText = GetOutputText();
			imageReplacedTextVertices.Clear();
			var regexResults = nonVisibleTagRegex_s.Matches(actualOutputText);
			foreach (Match match in regexResults)
			{
				// Takes four vertices per character: a tag starting at character 10 maps to
				// vertices 40 to 43, and vertex 43 later anchors the icon.
				int vertexStartIndex = match.Index * 4;
				int vertexEndIndex = vertexStartIndex + 3;
				ShiftedTextVertices shiftedTextVertices = new ShiftedTextVertices(vertexStartIndex, vertexEndIndex);
				imageReplacedTextVertices.Add(shiftedTextVertices);
				
				// The pool only grows: a new RawImage child is created when matches outnumber
				// pooled images, so pool[i] exists for every match i.
				if (imageReplacedTextVertices.Count > insertedImagePool.Count)
				{
					var insertedRawImageGO = DefaultControls.CreateRawImage(new DefaultControls.Resources());
					insertedRawImageGO.layer = gameObject.layer;
					RectTransform insertedRawImageRT = insertedRawImageGO.transform as RectTransform;
					if (insertedRawImageRT != null)
					{
						insertedRawImageRT.SetParent(rectTransform, false);
					}
					insertedImagePool.Add(insertedRawImageGO.GetComponent<RawImage>());
				}
				
				var textureName = match.Groups[2].Value;
				var insertedImage = insertedImagePool[imageReplacedTextVertices.Count - 1];

				// Reloads only when the key differs from the current texture's name; a failed
				// Resources load falls back to the first inspector icon whose key matches exactly.
				if (insertedImage.texture == null || insertedImage.texture.name != textureName)
				{
					var tex = Resources.Load<Texture2D>(textureName.Replace("\"", string.Empty));
					if (tex != null)
					{
						insertedImage.texture = tex;
						insertedImage.enabled = true;
					}
					else if (inspectorIconList != null && inspectorIconList.Length > 0)
					{
						foreach (var icon in inspectorIconList)
						{
							if (icon.keyText.Equals(textureName))
							{
								insertedImage.texture = icon.sprite.texture;
								insertedImage.enabled = true;
								break;
							}
						}
					}
				}
				
				// The captured size is parsed as an int and used for both sides, so size=24 gives
				// a 24 by 24 image.
				var spriteSize = int.Parse(match.Groups[1].Value);
				insertedImage.rectTransform.sizeDelta = new Vector2(spriteSize, spriteSize);
			}
		}

		private void UpdateIconPositions()
		{
			for (int i = 0; i < insertedImagePool.Count; i++)
			{
				// Pool entries beyond the matched icons keep their last position.
				if (i < iconActualPositions.Count)
				{
					insertedImagePool[i].rectTransform.anchoredPosition = iconActualPositions[i];
				}
			}
		}

		private void UpdateIconPoolVisibility()
		{
			for (int i = 0; i < insertedImagePool.Count; i++)
			{
				// Only the first N pooled images, N being the match count, are shown; the rest
				// stay as disabled children.
				insertedImagePool[i].enabled = i < imageReplacedTextVertices.Count;
			}
		}

		/// <summary>
		/// Centres each image on the last vertex of its tag: vertex (100, 20) with a 24 by 24 image
		/// gives (112, 32), then imageOffset is added. Clears the passed vertex list before
		/// returning.
		/// </summary>
		private static List<Vector2> GetVertexActualPositions(VertexHelper toFill, List<ShiftedTextVertices> imageShiftedTextVertices, List<RawImage> correspondingImages, Vector2 imageOffset)
		{
			List<Vector2> result = new List<Vector2>();
			UIVertex vert = new UIVertex();
			for (int i = 0; i < imageShiftedTextVertices.Count; i++)
			{
				int vertexEndIndex = imageShiftedTextVertices[i].vertexEndIndex;
				var imageRT = correspondingImages[i].rectTransform;
				Vector2 imageSizeDelta = imageRT.sizeDelta;
				toFill.PopulateUIVertex(ref vert, vertexEndIndex);
				result.Add(new Vector2(vert.position.x + imageSizeDelta.x / 2 , vert.position.y + imageSizeDelta.y / 2) + imageOffset);
			}
			imageShiftedTextVertices.Clear();
			return result;
		}
		
		/// <summary>
		/// Inspector keys are expanded first, then any remaining [[name]]; both become quad tags
		/// sized to the font size, so [[coin]] at size 14 becomes a quad tag with size=14 and key
		/// coin.
		/// </summary>
		protected string GetOutputText()
		{
			string outputText = text;

			// Check Inspector List
			if (inspectorIconList != null && inspectorIconList.Length > 0)
			{
				foreach (var icon in inspectorIconList)
				{
					if (icon.keyText != null && icon.keyText != string.Empty)
					{
						string key = string.Format("[[{0}]]", icon.keyText);
						outputText = outputText.Replace(key, string.Format("<quad color=#00000000 size={0} {1}/>", base.fontSize, icon.keyText));
					}
				}
			}
			
			// Check Editor assignments
			Regex regex = new Regex(@"\[\[(.+?)\]\]");
			// Matches are taken from the text before this loop's replacements; replacing by match
			// value also replaces every duplicate of the same marker at once.
			foreach (Match match in regex.Matches(outputText))
			{
				string value = match.Groups[1].Value;
				outputText = outputText.Replace(match.Value, string.Format("<quad color=#00000000 size={0} {1}/>", base.fontSize, value));
			}
			return outputText;
		}
		
		protected override void OnDestroy()
		{
			// Remove icons created in Editor
			for (int i = 0; i < insertedImagePool.Count; i++)
			{
				// Destroys every pooled image, including ones found among the children rather than
				// created here. The Editor outside play mode allows only DestroyImmediate.
				if (Application.isPlaying)
				{
					Destroy(insertedImagePool[i].gameObject);
				}
				else
				{
					DestroyImmediate(insertedImagePool[i].gameObject);
				}
			}
			base.OnDestroy();
		}
		#endregion

		// ----------------------------------------------------------------------------------
		
		private struct ShiftedTextVertices
		{
			public int vertexStartIndex;
			public int vertexEndIndex;

			public ShiftedTextVertices(int vertexStartIndex, int vertexEndIndex)
			{
				this.vertexStartIndex = vertexStartIndex;
				this.vertexEndIndex = vertexEndIndex;
			}
		}
		
		/// <summary>
		/// Inspector pairing of a key, written as [[keyText]] in the text, with the sprite whose
		/// texture is shown for it.
		/// </summary>
		[Serializable]
		public struct IconName
		{
			public string keyText;
			public Sprite sprite;
		}
	}
}
