using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using YamlDotNet.Serialization;

namespace burger {

	public class BurgerData {

		public string Name { get; set; }

		/// <summary>
		/// Ingredient names in the order they were added, so the same one may repeat.
		/// </summary>
		public List<string> Ingredients { get; set; } = new List<string>();

		/// <summary>
		/// In water, what a patron pays for one.
		/// </summary>
		public double Price { get; set; }

		/// <summary>
		/// Built on each read from each ingredient's recoloured art, the first ingredient at the
		/// bottom, so it always matches the ingredients.
		/// </summary>
		[YamlIgnore]
		public Texture2D Image {
			get {
				List<Texture2D> layers = ingredients().Select(i => Resources.Load<Texture2D>("Art/" + i.ImageType).RecolorSections(i.Colors.ToArray())).ToList();
				int width = layers.Select(l => l.width).DefaultIfEmpty().Max();
				var pixels = new Color[width * layers.Sum(l => l.height)];
				int row = 0;
				foreach (Texture2D layer in layers) {
					Color[] layerPixels = layer.GetPixels();
					// Narrower layers are centred.
					for (int i = 0; i < layerPixels.Length; i++) {
						pixels[(row + i / layer.width) * width + (width - layer.width) / 2 + i % layer.width] = layerPixels[i];
					}
					row += layer.height;
				}
				var image = new Texture2D(width, row);
				image.SetPixels(pixels);
				image.Apply();
				return image;
			}
		}

		private IEnumerable<IngredientsData.IngredientData> ingredients() {
			return Ingredients.Select(name => IngredientsData.Instance.IngredientsByName[name]);
		}

		/// <summary>
		/// Water used to make one.
		/// </summary>
		public double GetActualWaterCost() {
			return ingredients().Sum(i => i.WaterPerUnit);
		}

		/// <summary>
		/// What the ingredients are worth, which patrons weigh the price against.
		/// </summary>
		public double GetReasonableIngredientPrice() {
			return GetActualWaterCost();
		}

		public bool IsVegetarian() {
			return ingredients().All(i => i.IsVegetarian);
		}

		/// <summary>
		/// Fewer than three different ingredients.
		/// </summary>
		public bool IsPlain() {
			return Ingredients.Distinct().Count() < 3;
		}

		/// <summary>
		/// One ingredient makes up more than half of the burger.
		/// </summary>
		public bool IsUnbalanced() {
			return Ingredients.GroupBy(name => name).Any(g => g.Count() * 2 > Ingredients.Count);
		}

		public bool HasNoPatty() {
			return !ingredients().Any(i => i.Type == "Patty");
		}

	}

}
