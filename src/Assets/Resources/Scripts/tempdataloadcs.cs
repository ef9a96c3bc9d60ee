/*
 * Sets the restaurant name on start, which also writes the save file, and recolors the beef and
 * tofu images from those ingredients' color lists.
 */
using burger;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Resources.Scripts {
	public class tempdataloadcs : MonoBehaviour {
		public RawImage beef;
		public RawImage tofu;
		// Use this for initialization
		public void Start () {
			Save.Instance.SetRestaurantName("Test me out plz");
			beef.texture = beef.texture.RecolorSections(IngredientsData.Instance.IngredientsByName["Beef"].Colors.ToArray());
			tofu.texture = tofu.texture.RecolorSections(IngredientsData.Instance.IngredientsByName["Tofu"].Colors.ToArray());
		}
	}
}
