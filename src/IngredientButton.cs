/*
 * A button that shows an ingredient name and, when pressed, passes that name to the callback given
 * in Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace burger {
	public class IngredientButton : MonoBehaviour {

		[SerializeField]
		private Text nameOutput = null;
		
		private AddIngredient onSelectIngredient;

		public delegate void AddIngredient(string name);

		public void Initialize(string name, AddIngredient onSelectIngredient) {
			// The name is stored as the Unity object's name, and OnButtonPress reads it back from
			// there.
			this.name = name;
			nameOutput.text = name;

			this.onSelectIngredient = onSelectIngredient;
		}

		public void OnButtonPress() {
			onSelectIngredient(name);
		}

	}

}
