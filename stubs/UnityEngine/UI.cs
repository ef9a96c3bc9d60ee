// Stand-in for Unity's UI, not Unity itself: the graphics and controls that the game's scripts use,
// written from their calls. Nothing is drawn; the host reads their state.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {

		public RectTransform rectTransform {
			get { return (RectTransform)transform; }
		}

		/// <summary>
		/// The mesh is rebuilt at the end of the frame.
		/// </summary>
		public virtual void SetVerticesDirty() {
			if (!Engine.dirty_s.Contains(this)) {
				Engine.dirty_s.Add(this);
			}
		}

		protected virtual void OnPopulateMesh(VertexHelper toFill) {
		}

		protected virtual void OnDestroy() {
		}

		internal void Rebuild() {
			OnPopulateMesh(new VertexHelper());
		}
	}

	public class Text : Graphic {

		[SerializeField]
		protected string m_Text = "";

		[SerializeField]
		private int m_FontSize = 14;

		public virtual string text {
			get { return m_Text; }
			set {
				if (m_Text != value) {
					m_Text = value;
					SetVerticesDirty();
				}
			}
		}

		public int fontSize {
			get { return m_FontSize; }
		}

		/// <summary>
		/// Four vertices for each character, half the font size wide, left to right from x 0:
		/// top left, top right, bottom right, bottom left.
		/// </summary>
		protected override void OnPopulateMesh(VertexHelper toFill) {
			float width = fontSize / 2f;
			for (int i = 0; i < m_Text.Length; i++) {
				toFill.AddVert(new Vector3(i * width, fontSize));
				toFill.AddVert(new Vector3((i + 1) * width, fontSize));
				toFill.AddVert(new Vector3((i + 1) * width, 0));
				toFill.AddVert(new Vector3(i * width, 0));
			}
		}
	}

	public class Image : Graphic {

		public float fillAmount = 1;

		public Sprite sprite;
	}

	public class RawImage : Graphic {

		public Texture texture;
	}

	public class Button : MonoBehaviour {

		/// <summary>
		/// What the host calls when the button is pressed.
		/// </summary>
		public Action onClick;
	}

	public class InputField : MonoBehaviour {

		[SerializeField]
		private string m_Text = "";

		public string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public struct UIVertex {

		public Vector3 position;
	}

	public class VertexHelper {

		private readonly List<UIVertex> vertices = new List<UIVertex>();

		internal void AddVert(Vector3 position) {
			vertices.Add(new UIVertex { position = position });
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i) {
			vertex = vertices[i];
		}
	}

	public static class DefaultControls {

		public struct Resources {
		}

		public static GameObject CreateRawImage(Resources resources) {
			var gameObject = new GameObject("RawImage");
			gameObject.AddComponent<RawImage>();
			return gameObject;
		}
	}

}
