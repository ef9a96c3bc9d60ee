using UnityEngine;
using UnityEngine.UI;

namespace burger {

	/// <summary>
	/// The editor of the burger in slot burgerIndex.
	/// </summary>
	public class BurgerMenuInitializer : GameScreen {

		/// <summary>
		/// Set by DesignBurger before Show.
		/// </summary>
		public int burgerIndex = 0;

		[SerializeField]
		private InputField nameInput = null;
		[SerializeField]
		private InputField priceInput = null;

		[SerializeField]
		private Transform ingredientList = null;
		[SerializeField]
		private IngredientButton ingredientButtonPrefab = null;

		private bool hasIngredientButtons = false;

		public override void Show() {
			base.Show();
			// Empty burgers fill any slots before this one, so the index is always valid.
			while (Save.Instance.Burgers.Count <= burgerIndex) {
				Save.Instance.Burgers.Add(new BurgerData());
			}
			BurgerData burger = Save.Instance.Burgers[burgerIndex];
			nameInput.text = burger.Name;
			priceInput.text = burger.Price.ToString();
			// The ingredient list is the same for every slot, so the buttons are made once.
			if (!hasIngredientButtons) {
				foreach (IngredientsData.IngredientData ingredient in IngredientsData.Instance.Ingredients) {
					IngredientButton button = Instantiate(ingredientButtonPrefab);
					button.transform.SetParent(ingredientList, false);
					button.Initialize(ingredient.Name, addIngredient);
				}
				hasIngredientButtons = true;
			}
		}

		private void addIngredient(string name) {
			Save.Instance.Burgers[burgerIndex].Ingredients.Add(name);
			Save.Instance.RefreshSave();
		}

		/// <summary>
		/// DesignBurger dismisses this when shown, before any burger may exist, so the fields are
		/// stored only into a slot that exists. A price that is not a number is ignored.
		/// </summary>
		public override void OnDismiss() {
			if (burgerIndex < Save.Instance.Burgers.Count) {
				BurgerData burger = Save.Instance.Burgers[burgerIndex];
				burger.Name = nameInput.text;
				double price;
				if (double.TryParse(priceInput.text, out price)) {
					burger.Price = price;
				}
				Save.Instance.RefreshSave();
			}
			base.OnDismiss();
		}

	}

}
