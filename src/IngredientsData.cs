/*
 * Ingredient definitions, loaded once from a YAML resource into a list and then indexed by name in
 * a dictionary. Both views hold the same IngredientData objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YamlDotNet.Serialization;

namespace burger {
	public class IngredientsData {

		private static IngredientsData instance;

		public static IngredientsData Instance {
			get {
				if (instance == null) {
					// The load runs on first access only; later calls return the cached instance.
					instance = YamlHandler.LoadYamlResource<IngredientsData>("Data/ingredientsData");
					instance.LoadDictionary();
				}

				return instance;
			}
		}

		public List<IngredientData> Ingredients { get; private set; }

		/// <summary>
		/// Not read from YAML; it is filled from Ingredients by LoadDictionary right after loading.
		/// </summary>
		[YamlIgnore]
		public Dictionary<string, IngredientData> IngredientsByName = new Dictionary<string, IngredientData>();
		
		private void LoadDictionary() {
			for (int i = 0; i < Ingredients.Count; i++) {
				// Dictionary.Add throws ArgumentException if two ingredients share a name.
				IngredientsByName.Add(Ingredients[i].Name, Ingredients[i]);
			}
		}

		public class IngredientData {
			
			public string Name { get; private set; }
			public double WaterPerUnit { get; private set; }
			public string ImageType { get; private set; }
			public bool IsVegetarian { get; private set; }
			public bool IsDayOne { get; private set; }

			public string Type { get; private set; }

			public List<string> Colors { get; private set; }

			internal bool PreviousDayIngredient { get; set; }
			
		}

	}

}
